/*
 * Turns the burn visual on a buff's target on when the buff is added and off when it ends. The
 * creator asset hands out a new effect object for each request.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "ActiveBurnVfxEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/ActiveBurnVfxEffectCreator", order = 0)]
    public class ActiveBurnVfxEffectCreator : ABuffEffectCreator
    {
        /// <summary>
        /// Each call builds a separate effect object.
        /// </summary>
        public override IArenaBuffEffect CreateEffect()
        {
            return new ActiveBurnVfxEffect();
        }
    }

    public class ActiveBurnVfxEffect : IArenaBuffEffect
    {
        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment)
            {
                case BuffMoment.OnAdd:
                    // The null-conditional call skips targets without a visualizer. Other moments
                    // match no case and do nothing.
                    buff.Target.VfxVisualizer?.ActiveBurnVfx(true);
                    break;
                case BuffMoment.OnEnd:
                    buff.Target.VfxVisualizer?.ActiveBurnVfx(false);
                    break;
            }
        }
    }
}
