/*
 * Tap button for one spell slot: SetData binds the slot index and spell, loads its icon and draws
 * the current state, after which state-change callbacks and a per-frame update keep a cooldown
 * cover and seconds text in step. Pointer down shows the spell's indicator and reports the press
 * only while the spell is idle; pointer up hides the indicator and reports whether the release
 * fell inside the button's range.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace QuavoVan.CoreGameplay
{
    public class SpellUIButton : BaseSpellUIVirtualController, IPointerDownHandler, IPointerUpHandler
    {
        #region Serialized
        /// <summary>
        /// Release radius in units of the background's half size; 1 means the background's edge.
        /// </summary>
        [SerializeField] protected float handleRange = 1;
        [SerializeField] private Image spellIcon;
        [SerializeField] protected RectTransform background;
        [SerializeField] protected Image cooldownCover;
        [SerializeField] protected TMP_Text textCooldown;
        #endregion

        protected Canvas canvas;
        /// <summary>
        /// Stays null unless the canvas renders in Screen Space - Camera; Unity's
        /// RectTransformUtility calls treat a null camera as an overlay canvas.
        /// </summary>
        protected Camera cam;
        protected RectTransform baseRect;

        public int Index { get; protected set; }
        public IArenaSpell Spell { get; protected set; }

        #region Unity Methods
        public override bool IsButtonSpell() => true;

        protected virtual void Start()
        {
            baseRect = GetComponent<RectTransform>();
            canvas = GetComponentInParent<Canvas>();
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                cam = canvas.worldCamera;
            }
        }
        #endregion

        #region Inherit Methods
        public override void SetData(int index, IArenaSpell spell)
        {
            Index = index;
            Spell = spell;

            // Starts loading without waiting; Index and Spell are set first because SetSpellState
            // below reads Spell.
            ApplySpellIcon(spell.SpellData.IconPath);

            base.SetData(index, spell);
            SetSpellState(spell.CurrentState);
        } 
        #endregion
        protected async void ApplySpellIcon(string iconPath)
        {
            try
            {
                // Any failure while loading is swallowed and a null sprite is ignored, so the icon
                // keeps its previous sprite.
                var sprite = await ArenaServiceLocator.GetService<CombatSystem.Core.IGraphicLoader>()
                    .LoadSpriteAsync(iconPath);

                if (sprite == null)
                    return;

                spellIcon.sprite = sprite;
            }
            catch (Exception _)
            {
            }
        }
        protected override void OnSpellStateChange(int spellState)
        {
            SetSpellState(spellState);
        }

        protected virtual void SetSpellState(int spellState)
        {
            switch ((BaseSpellState)spellState)
            {
                case BaseSpellState.Idle:
                    cooldownCover.gameObject.SetActive(false);
                    break;

                case BaseSpellState.Cooldown:
                    // Cooldown divided by 1000 and truncated, so 2500 shows "2"; the cover fill is
                    // remaining over total, so 2500 of 5000 gives 0.5.
                    textCooldown.text = ((int)(Spell.CurrentCoolDown / 1000f)).ToString();
                    cooldownCover.fillAmount = (float)Spell.CurrentCoolDown / Spell.GetCooldown();
                    cooldownCover.gameObject.SetActive(true);
                    break;
            }
        }

        protected virtual void Update()
        {
            // Spell is read every frame, so SetData must run before this component's first Update.
            if (Spell.CurrentState == (int)BaseSpellState.Cooldown)
            {
                textCooldown.text = ((int)(Spell.CurrentCoolDown / 1000f)).ToString();
                cooldownCover.fillAmount = (float)Spell.CurrentCoolDown / Spell.GetCooldown();
            }
        }

        protected virtual bool CanPressDown()
        {
            return Spell.CurrentState == (int)BaseSpellState.Idle;
        }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!CanPressDown())
            {
                return;
            }

            ShowIndicator();
            onPressDown?.Invoke(Index);
        }

        protected virtual void ShowIndicator()
        {
            if (Spell != null && Spell.GetIndicator() != null)
            {
                Spell.GetIndicator().Show();
            }
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Vector2 bgCenterPoint = RectTransformUtility.WorldToScreenPoint(cam, background.position);
            Vector2 backgroundSize = background.sizeDelta / 2;
            // Release point relative to the background's center in half-sizes: with a 200-wide
            // background at scale 1, a release 50 pixels to the right gives 0.5, which is within a
            // range of 1 and reports true.
            Vector2 input = (eventData.position - bgCenterPoint) / (backgroundSize * canvas.scaleFactor);

            HideIndicator();
            onPressUp?.Invoke(Index, input.magnitude <= handleRange);
        }

        protected virtual void HideIndicator()
        {
            if (Spell != null && Spell.GetIndicator() != null)
            {
                Spell.GetIndicator().Hide();
            }
        }

        protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(baseRect, screenPosition, cam, out Vector2 localPoint))
            {
                Vector2 pivotOffset = baseRect.pivot * baseRect.sizeDelta;
                return localPoint - (background.anchorMax * baseRect.sizeDelta) + pivotOffset;
            }
            // Returns zero when the point cannot be mapped onto the rectangle.
            return Vector2.zero;
        }
    }
}
