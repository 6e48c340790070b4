/*
 * Heals a buff's target when the buff is added and again each time it stacks, by posting a
 * take-heal event instead of changing health directly. The heal has three parts. A fixed amount
 * bypasses amplification, while a flat amount and a share of the target's max HP both pass through
 * the target's heal amplification.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "HealEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/HealEffectCreator", order = 0)]
    public class HealEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private float trueHeal;

        [SerializeField]
        private float flatHeal;
        
        [SerializeField]
        private float percentMaxHeal;

        public override IArenaBuffEffect CreateEffect()
        {
            return new HealEffect(this.trueHeal, this.flatHeal, this.percentMaxHeal);
        }
    }

    public class HealEffect : IArenaBuffEffect
    {
        float trueHeal;
        float flatHeal;
        float percentMaxHealScale;

        public HealEffect(float trueHeal, float flatHeal, float percentMaxHeal)
        {
            this.trueHeal = trueHeal;
            this.flatHeal = flatHeal;
            this.percentMaxHealScale = percentMaxHeal;
        }

        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            // Ticks and the end moment do nothing, so a stacking heal buff heals once for each
            // stack it receives.
            if (moment == BuffMoment.OnAdd || moment == BuffMoment.OnStack)
            {
                this.HealTarget(buff.Source, buff.Target);
            }
        }

        private void HealTarget(IArenaEntity source, IArenaEntity target)
        {
            // A null source is allowed and is passed into the event as is; only the target is
            // required.
            if (target == null)
            {
                return;
            }
            
            var targetAttackableEntity = target as IArenaAttackableEntity;
            // A target that is not attackable or cannot currently be healed gets no event.
            if(targetAttackableEntity == null || !targetAttackableEntity.CanTakeHeal())
            {
                return;
            }
            
            var targetMaxHp = targetAttackableEntity.GetMaxHp();
            // percentMaxHealScale multiplies max HP directly, with no division by 100. For
            // example, flat 20, scale 0.1 and max HP 500 give 20 + 50 = 70.
            var rawHeal = this.flatHeal + this.percentMaxHealScale * targetMaxHp;
            // trueHeal is added after amplification, so it is never scaled. If AmplifyHeal doubled
            // its input, trueHeal 5 with a raw 70 would total 5 + 140 = 145.
            var totalHeal = this.trueHeal + targetAttackableEntity.AmplifyHeal(rawHeal);
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeHeal, new TakeHealData(source, target, totalHeal));
        }
    }
}
