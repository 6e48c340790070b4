/*
 * Damages the buff's target on add and on each tick, like the other over-time effects. Each hit is
 * multiplied by the buff's current stack count, so stacking the buff makes later ticks stronger.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "JackSkill3DotEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/JackSkill3DotEffectCreator", order = 0)]
    public class JackSkill3DotEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private float flatDamage;

        [SerializeField]
        private float percentDamageScale;

        public override IArenaBuffEffect CreateEffect()
        {
            return new JackSkill3DotEffect(this.flatDamage, this.percentDamageScale);
        }
    }

    public class JackSkill3DotEffect : DamageEffect
    {
        public JackSkill3DotEffect(float flatDamage, float percentDamageScale) : base(flatDamage, percentDamageScale)
        {
        }

        /// <summary>
        /// Stack moments post no hit themselves; a new stack count only shows up in the next tick's
        /// damage.
        /// </summary>
        public override void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment)
            {
                case BuffMoment.OnAdd:
                case BuffMoment.OnTick:
                    this.OnTriggerAdd(buff);
                    break;
            }
        }

        protected override float CalculateDamage(IArenaBuff buff)
        {
            // The multiplication happens after the base reduction and clamp. A base of 40 with 3
            // stacks posts 120, and a zero base stays zero at any stack count.
            return base.CalculateDamage(buff) * buff.StackCount;
        }
    }
}
