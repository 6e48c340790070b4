/*
 * Damages the buff's target when the buff is added and again on every tick. It uses the same
 * flat-plus-percent formula and take-damage event as the single-hit damage effect.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "DamageOverTimeEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/DamageOverTimeEffectCreator", order = 0)]
    public class DamageOverTimeEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private float flatDamage;

        [SerializeField]
        private float percentDamageScale;

        public override IArenaBuffEffect CreateEffect()
        {
            // The creator's two values are passed unchanged into the base damage constructor.
            return new DamageOverTimeEffect(this.flatDamage, this.percentDamageScale);
        }
    }

    public class DamageOverTimeEffect : DamageEffect
    {
        public DamageOverTimeEffect(float flatDamage, float percentDamageScale) : base(flatDamage, percentDamageScale)
        {
        }

        public override void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment)
            {
                // Add and tick share one path. A buff that is added and then ticks three times
                // posts four damage events.
                case BuffMoment.OnAdd:
                case BuffMoment.OnTick:
                    this.OnTriggerAdd(buff);
                    break;
            }
        }
    }
}
