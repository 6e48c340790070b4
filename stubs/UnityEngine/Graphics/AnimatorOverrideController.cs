// Stand-in for UnityEngine.AnimatorOverrideController (Unity animation module): a controller that overrides another one's clips.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController()
        {
        }
    }
}
