/*
 * A self-buff spell. Its target is always its own owner, and it raises a buff event with the
 * effect id from its typed data at the cast trigger frame, before the finish-cast animation. The
 * typed data is taken both when data is loaded and when synced data is applied.
 */
using DG.Tweening;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BuckSkill1 : HeroActiveSpell
    {
        protected BuckSkill1Data buckSkill1Data;

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            selectedTarget = SpellOwner;
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            // The typed data is stored before the base load runs, so it is already set when the
            // base load changes the state.
            buckSkill1Data = spellData as BuckSkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            // After synced data is applied, the typed field is read again from the updated
            // spellData.
            buckSkill1Data = spellData as BuckSkill1Data;
        }
        
        protected override void TriggerCast()
        {
            // The buff is raised before the base call plays the finish-cast animation.
            ApplyEffect();
            base.TriggerCast();
        }

        private void ApplyEffect()
        {
            RaiseTakeBuffEvent(new TakeBuffData(
                this.SpellOwner,
                this.SpellOwner,
                buckSkill1Data.buffEffectId,
                null));
        }
    }
}
