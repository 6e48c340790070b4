/*
 * Turns the freeze visual on a buff's target on when the buff is added and off when it ends. The
 * creator asset hands out a new effect object for each request.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "ActiveFreezeVfxEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/ActiveFreezeVfxEffectCreator", order = 0)]
    public class ActiveFreezeVfxEffectCreator : ABuffEffectCreator
    {
        /// <summary>
        /// Each call builds a separate effect object.
        /// </summary>
        public override IArenaBuffEffect CreateEffect()
        {
            return new ActiveFreezeVfxEffect();
        }
    }

    public class ActiveFreezeVfxEffect : IArenaBuffEffect
    {
        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment)
            {
                case BuffMoment.OnAdd:
                    // The null-conditional call skips targets without a visualizer. Other moments
                    // match no case and do nothing.
                    buff.Target.VfxVisualizer?.ActiveFreezeVfx(true);
                    break;
                case BuffMoment.OnEnd:
                    buff.Target.VfxVisualizer?.ActiveFreezeVfx(false);
                    break;
            }
        }
    }
}
