/*
 * Shields the caster and knocks back enemies around it. The spell needs no aim, so the execute
 * step is left empty. When the cast triggers, it first gives the owner a shield buff. It then
 * gives each valid target within the radius a knockback buff that points away from the caster.
 */
using System.Linq;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BufenoSkill2 : BaseArenaActiveSpell
    {
        protected BufenoSkill2Data bufenoSkill2Data;
        /// <summary>
        /// Takes no input, because the spell acts only around the caster's own position.
        /// </summary>
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            bufenoSkill2Data = spellData as BufenoSkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            bufenoSkill2Data = spellData as BufenoSkill2Data;
        }

        protected override void TriggerCast()
        {
            ApplySelfEffect();
            ApplyAoe(SpellOwner.Transform.Position);
            base.TriggerCast();
        }

        private void ApplySelfEffect()
        {
            // The caster is both the source and the target of the shield.
            RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, SpellOwner, bufenoSkill2Data.shieldBuffId));
        }

        private void ApplyAoe(Vector3 position)
        {
            var entities = OverlapsSphere(position, bufenoSkill2Data.aoeRadius);
            if (entities == null)
            {
                return;
            }
            var validEnemies = entities.Where(entity => ValidateTarget(entity)).ToList();
            foreach (var validEnemy in validEnemies)
            {
                // The push direction runs from the caster to the target. A target standing exactly
                // on the caster gets a zero vector, because Unity normalizes tiny vectors to zero.
                RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, validEnemy, bufenoSkill2Data.knockBackBuffId,(validEnemy.Transform.Position - SpellOwner.Transform.Position).normalized));
            }
        }
    }
}
