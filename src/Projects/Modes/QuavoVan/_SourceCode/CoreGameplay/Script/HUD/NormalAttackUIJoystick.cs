/*
 * Attack joystick that can be pressed and dragged in any spell state: presses are always allowed,
 * no cooldown display is drawn, and dragging reports a zero direction only once on entering the
 * dead zone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace QuavoVan.CoreGameplay
{
    public class NormalAttackUIJoystick : SpellUIJoystick
    {
        #region Variable
        /// <summary>
        /// True after a zero direction has been reported, so resting in the dead zone sends one
        /// onDragging with zero instead of one per drag event.
        /// </summary>
        private bool isTriggerZeroDragging = false;
        #endregion

        #region Inherit Methods
        public override void OnDrag(PointerEventData eventData)
        {
            Vector2 bgCenterPoint = RectTransformUtility.WorldToScreenPoint(cam, background.position);
            Vector2 backgroundSize = background.sizeDelta / 2;

            // Same scaling and dead-zone handling as the base joystick, but without its CanDrag
            // check.
            Direction = NormalizeInput((eventData.position - bgCenterPoint) / (backgroundSize * canvas.scaleFactor), backgroundSize, cam, deadZone);

            handle.anchoredPosition = Direction * backgroundSize * handleRange;

            if (Spell != null && Spell.GetIndicator() != null)
            {
                Spell.GetIndicator().SetDirection(Direction);
            }

            if (Direction != Vector2.zero)
            {
                ShowIndicator();
                isTriggerZeroDragging = false;
                onDragging?.Invoke(Index, Direction);
            }
            else
            {
                HideIndicator();

                if (!isTriggerZeroDragging)
                {
                    onDragging?.Invoke(Index, Direction);
                    isTriggerZeroDragging = true;
                }
            }
        }

        protected override void SetSpellState(int spellState)
        {
        }

        protected override void Update()
        {
        }

        protected override bool CanPressDown()
        {
            return true;
        }
        #endregion
    }
}
