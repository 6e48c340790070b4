/*
 * Drag-to-aim version of the spell button: the handle follows the pointer inside the background,
 * the offset becomes a direction limited to the unit circle with a dead zone, and that direction
 * steers the spell's indicator and is reported while dragging and again on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace QuavoVan.CoreGameplay
{
    public class SpellUIJoystick : SpellUIButton, IDragHandler
    {
        #region Serialize
        [SerializeField] protected RectTransform handle;
        [SerializeField] protected float deadZone;
        #endregion

        public Vector2 Direction { get; protected set; }

        public override bool IsButtonSpell() => false;

        #region Unity Methods
        protected override void Start()
        {
            base.Start();

            // Centering pivots and anchors makes an anchoredPosition of zero mean the middle of
            // the background, which the handle math below relies on.
            Vector2 center = Vector2.one / 2;
            background.pivot = center;
            handle.anchorMin = center;
            handle.anchorMax = center;
            handle.pivot = center;
            handle.anchoredPosition = Vector2.zero;
        }
        #endregion
        #region Inherit Methods
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // The base method shows the indicator and reports the press only when this is true;
            // the reset below follows the same rule.
            if (!CanPressDown())
            {
                return;
            }

            Direction = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
        }

        protected virtual bool CanDrag()
        {
            return Spell.CurrentState == (int)BaseSpellState.Idle;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!CanDrag())
            {
                return;
            }

            Vector2 bgCenterPoint = RectTransformUtility.WorldToScreenPoint(cam, background.position);
            Vector2 backgroundSize = background.sizeDelta / 2;

            Direction = NormalizeInput((eventData.position - bgCenterPoint) / (backgroundSize * canvas.scaleFactor), backgroundSize, cam, deadZone);

            handle.anchoredPosition = Direction * backgroundSize * handleRange;

            if (Spell != null && Spell.GetIndicator() != null)
            {
                Spell.GetIndicator().SetDirection(Direction);
            }

            if (Direction != Vector2.zero)
            {
                onDragging?.Invoke(Index, Direction);
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // Sends the last direction set by a drag or a press, before the handle is recentered.
            onEndDragging?.Invoke(Index, Direction);

            handle.anchoredPosition = Vector2.zero;
        }
        #endregion

        protected virtual Vector2 NormalizeInput(Vector2 input, Vector2 radius, Camera cam, float deadZone)
        {
            // With deadZone 0.2, an input of (0.15, 0) returns zero; (1.5, 0) lies outside the
            // unit circle and returns (1, 0); (0.6, 0) passes through unchanged.
            if (input.magnitude <= deadZone)
            {
                return Vector2.zero;
            }

            if (input.magnitude > 1)
            {
                return input.normalized;
            }

            return input;
        }
    }
}
