/*
 * Damages the buff's target when the buff is added and again on every tick. It reuses the base
 * damage formula and take-damage event unchanged, with the flat and percent values supplied by the
 * creator asset.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "DotEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/DotEffectCreator", order = 0)]
    public class DotEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private float flatDamage;

        [SerializeField]
        private float percentDamageScale;

        public override IArenaBuffEffect CreateEffect()
        {
            return new DotEffect(this.flatDamage, this.percentDamageScale);
        }
    }

    public class DotEffect : DamageEffect
    {
        public DotEffect(float flatDamage, float percentDamageScale) : base(flatDamage, percentDamageScale)
        {
        }

        public override void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment)
            {
                // Stack and end moments are ignored, so stacking neither adds an immediate hit nor
                // scales the damage.
                case BuffMoment.OnAdd:
                case BuffMoment.OnTick:
                    this.OnTriggerAdd(buff);
                    break;
            }
        }
    }
}
