/*
 * A blast centred on the caster. During casting, the AoE effect is shown once when cast time
 * reaches playAoeFrame. At the cast frame the owner is locked in place, buffs itself, and damages
 * and knocks back each valid target within aoeRadius. FinishCast removes the locks; Interrupt
 * removes them if the cast frame has already fired.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Linq;
using Helper.Math;
using KinematicCharacterController.Examples;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class FireFoxSkill2 : BaseArenaActiveSpell
    {
        protected FoxSkill2Data foxSkill2Data;
        
        public override void LoadSpellData(IArenaSpellData spellData)
        {
            foxSkill2Data = spellData as FoxSkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            foxSkill2Data = spellData as FoxSkill2Data;
        }

        /// <summary>
        /// Makes the VFX play once per cast. It is reset in ChangeToCasting.
        /// </summary>
        private bool triggerShowAoe;
        protected override void ChangeToCasting()
        {
            triggerShowAoe = false;
            base.ChangeToCasting();
        }

        protected override void CastingUpdate(float delta)
        {
            if (!triggerShowAoe && currentCastTime >= foxSkill2Data.playAoeFrame)
            {
                triggerShowAoe = true;
                ShowAoeVfx();
            }
            base.CastingUpdate(delta);
        }
        
        protected override void TriggerCast()
        {
            base.TriggerCast();
            // These additions are paired with the removals in FinishCast and Interrupt.
            SpellOwner.AddStatusModifier(Const.LOCK_MOVEMENT_STATUS);
            SpellOwner.AddStatusModifier(Const.LOCK_ROTATION_STATUS);
            ApplyEffectSelf();
            ApplyAoe();
        }

        protected virtual void ShowAoeVfx()
        {
            RaiseShowVfx(new ShowVfxData(foxSkill2Data.aoeVfxId, SpellOwner.Transform.Position, SpellOwner.Transform.Rotation));
        }

        protected override void FinishCast()
        {
            base.FinishCast();
            SpellOwner.RemoveStatusModifier(Const.LOCK_MOVEMENT_STATUS);
            SpellOwner.RemoveStatusModifier(Const.LOCK_ROTATION_STATUS);
        }

        public override void Interrupt()
        {
            if (CurrentState == (int)BaseSpellState.Casting)
            {
                // The locks exist only after the cast frame, so an interrupt before that point has
                // nothing to remove. The base Interrupt is not called.
                if (castFrameTriggered)
                {
                    SpellOwner.RemoveStatusModifier(Const.LOCK_MOVEMENT_STATUS);
                    SpellOwner.RemoveStatusModifier(Const.LOCK_ROTATION_STATUS);
                }
            }
            ChangeState((int)BaseSpellState.Cooldown);
        }
        
        protected virtual void ApplyEffectSelf()
        {
            RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, SpellOwner, foxSkill2Data.bonusBuffId, null));
        }

        protected virtual void ApplyAoe()
        {
            IEnumerable<IArenaEntity> enemies = OverlapsSphere(SpellOwner.Transform.Position, foxSkill2Data.aoeRadius);
            if (enemies == null)
            {
                return;
            }
            List<IArenaEntity> validTargets = enemies.Where(entity => ValidateTarget(entity)).ToList();

            // Damage is computed once and applied equally to every target. Example: FlatDamage 40,
            // ATK 100 and DamageScale 200 give 240.
            float damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
            
            foreach (var target in validTargets)
            {
                ApplyDamage(damage, target);
                // Knockback points from the caster to the target. A target at the caster's exact
                // position gets a zero vector from Vector3.Normalize.
                RaiseTakeBuffEvent(new TakeBuffData(spellOwner, target, foxSkill2Data.knockbackBuffId, 
                    Vector3.Normalize(target.Transform.Position - SpellOwner.Transform.Position)));
            }
        }
    }
}
