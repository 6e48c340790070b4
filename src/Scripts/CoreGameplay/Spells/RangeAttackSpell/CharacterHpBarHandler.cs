/*
 * Redraws a character's HP bar and HP text whenever its real or virtual HP changes, and tints the
 * bar by team. Both attribute events go to one handler, which ignores the passed value and reads
 * both HP amounts fresh; it subscribes in Awake and detaches in OnDestroy.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [RequireComponent(typeof(ArenaCharacter))]
    public class CharacterHpBarHandler : MonoBehaviour
    {
        private ArenaCharacter character;
        private CharacterHeadUI headUI;

        private CharacterHeadUI HeadUI
        {
            get
            {
                if (headUI == null)
                {
                    this.headUI = GetComponentInChildren<CharacterHeadUI>();
                }
                return headUI;
            }
        }
        [SerializeField] private Color blueTeamColor;
        [SerializeField] private Color redTeamColor;

        private void Awake()
        {
            this.character = GetComponent<ArenaCharacter>();
            this.character.Attributes.onCurrentHpChanged += OnCurrentHpChanged;
            this.character.Attributes.onCurrentVirtualHpChanged += OnCurrentHpChanged;
        }

        private void OnDestroy()
        {
            this.character.Attributes.onCurrentHpChanged -= OnCurrentHpChanged;
            this.character.Attributes.onCurrentVirtualHpChanged -= OnCurrentHpChanged;
        }

        private void OnCurrentHpChanged(float value)
        {
            var currentHp = this.character.Attributes.CurrentHP;
            var virtualHp = this.character.Attributes.CurrentVirtualHP;

            var totalCurrentHp = currentHp + virtualHp;
            var totalMaxHp     = character.Stats.GetStatTotal(CharacterStatType.HP);
            
            // When HP plus virtual HP exceeds max HP, the whole bar represents the current total:
            // with 80 HP, 40 virtual and 100 max, the HP bar shows 80/120 and the virtual segment
            // spans 0.67 to 1. Otherwise both are measured against max: 50 HP and 30 virtual give
            // an HP bar of 0.5 and a virtual segment from 0.5 to 0.8.
            if (totalCurrentHp > totalMaxHp)
            {
                HeadUI.hpBar.SetPercent(currentHp, totalCurrentHp);
                HeadUI.virtualHpBar.SetValue(1f - (virtualHp / totalCurrentHp), 1f);
            }
            else
            {
                HeadUI.hpBar.SetPercent(currentHp, totalMaxHp);
                var currentPercentHp = currentHp / totalMaxHp;
                var totalPercentHp   = currentPercentHp + virtualHp / totalMaxHp;
                HeadUI.virtualHpBar.SetValue(currentPercentHp, totalPercentHp);
            }

            // The sprite tag marks active virtual HP, while the number shows only real HP, rounded
            // up.
            HeadUI.textHp.text = (virtualHp > 0 ? "<sprite=5>" : "") + Mathf.CeilToInt(currentHp);
        }

        public void SetColor(bool isRedTeam)
        {
            this.HeadUI.hpBar.SetFillerColor(isRedTeam ? this.redTeamColor : this.blueTeamColor);
        }
    }
}
