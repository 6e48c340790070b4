/*
 * A config asset builds a KnockInAirborneEffect from its serialized duration and height. The
 * effect is a stun whose visual step also asks the target character's VFX visualizer, when there
 * is one, to play a knock into the air with those two values.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "KnockInAirborneEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/KnockInAirborneEffectCreator")]
    public class KnockInAirborneEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private int duration;

        [SerializeField]
        private int height;

        public override IArenaBuffEffect CreateEffect()
        {
            return new KnockInAirborneEffect(duration, height);
        }
    }

    public class KnockInAirborneEffect : StunBuffEffect
    {
        private int duration;
        private int height;
        
        public KnockInAirborneEffect(int duration, int height)
        {
            this.duration = duration;
            this.height = height;
        }

        protected override void VisualStunEffect(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }
            
            if (buff.Target is not IArenaCharacter character)
            {
                return;
            }
            
            // Runs the base stun animation and VFX refresh first. The base add step reaches this
            // hook only after it has added the stun status.
            base.VisualStunEffect(buff);
            character.VfxVisualizer?.VisualKnockInAirborne(duration, height);
        }
    }
}
