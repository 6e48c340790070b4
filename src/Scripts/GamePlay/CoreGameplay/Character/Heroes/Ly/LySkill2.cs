/*
 * Grants the owner a temporary shield of virtual HP and tracks how much of it remains. TriggerCast
 * shows the shield effect and adds a share of the owner's HP stat to its virtual HP, remembering
 * the amount in buffedVirtualHp. Damage the owner takes after the trigger, while casting or
 * channeling, is subtracted from that amount, and the channel ends when it reaches zero.
 * FinishChannel then takes whatever part of the shield is left back off the owner's virtual HP and
 * hides the effect.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{

    public class LySkill2 : HeroActiveSpell
    {
        private LySkill2Data lySkill2Data;
        /// <summary>
        /// Shield amount not yet used up by damage. For example, HP 2000 at 25 percent gives 500,
        /// and 300 damage leaves 200 to remove at the end.
        /// </summary>
        private float buffedVirtualHp;

        private IArenaVfxHandler shieldVfx;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lySkill2Data = spellData as LySkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lySkill2Data = spellData as LySkill2Data;
        }

        /// <summary>
        /// This spell needs no aim, so the execute data is left untouched.
        /// </summary>
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {

        }

        public override void SetActive(bool value)
        {
            base.SetActive(value);
            if (value)
            {
                // Subscribing on activation and unsubscribing on deactivation limits damage
                // tracking to the active period.
                SpellOwner.onUnitTakeDamage += OnCharacterTakeDamage;
            }
            else
            {
                SpellOwner.onUnitTakeDamage -= OnCharacterTakeDamage;
            }
        }

        private void OnCharacterTakeDamage(IArenaAttackableEntity entity, float damage)
        {
            var currentState = (BaseSpellState)CurrentState;
            // Before the cast frame triggers no shield exists yet, so earlier damage is ignored.
            if ((currentState == BaseSpellState.Casting && castFrameTriggered) || currentState == BaseSpellState.Channeling)
            {
                // Floored at zero, so a hit larger than the remaining shield ends the channel
                // rather than going negative.
                buffedVirtualHp = Mathf.Max(0, buffedVirtualHp - damage);
                if (buffedVirtualHp == 0)
                {
                    FinishChannel();
                }
            }
        }

        protected override void TriggerCast()
        {
            base.TriggerCast();
            ApplyEffect();
        }

        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            // Clears the owner's casting spell before switching to Channeling, which the base
            // finish is not called to do.
            SpellOwner.SetCastingSpell(null);
            ChangeState((int)BaseSpellState.Channeling);
        }

        protected override void FinishChannel()
        {
            base.FinishChannel();
            OnRemoveShield();
        }

        private void OnRemoveShield()
        {
            // Only the unused part is removed, so virtual HP already spent by damage is not taken
            // a second time.
            if(buffedVirtualHp > 0)
            {
                var currentVirtualHp = SpellOwner.Attributes.CurrentVirtualHP;
                SpellOwner.Attributes.SetCurrentVirtualHp(currentVirtualHp - buffedVirtualHp);
            }

            // shieldVfx is set by the effect callback and may still be null; a lifetime of zero or
            // less skips Hide.
            if(shieldVfx != null && shieldVfx.CurrentLifeTime > 0)
            {
                shieldVfx.Hide();
            }
        }

        private void ApplyEffect()
        {
            ShowShieldVfx();
            DoAddShield();
        }

        private void ShowShieldVfx()
        {
            RaiseShowVfx(
                new ShowVfxData(
                    vfxId: lySkill2Data.vfxShieldId,
                    position: SpellOwner.Transform.Position,
                    rotation: Quaternion.identity,
                    spellOwner,
                    (IArenaVfxHandler vfxHandler) => { this.shieldVfx = vfxHandler; }
                )
            );
        }

        private void DoAddShield()
        {
            // A share of the total HP stat, e.g. 2000 × 25 / 100 = 500, added on top of any
            // virtual HP the owner already has.
            buffedVirtualHp = SpellOwner.Stats.GetStatTotal(CharacterStatType.HP) * lySkill2Data.virtualHpPercent / 100f;
            var currentVirtualHp = SpellOwner.Attributes.CurrentVirtualHP;
            SpellOwner.Attributes.SetCurrentVirtualHp(currentVirtualHp + buffedVirtualHp);
        }
    }
}
