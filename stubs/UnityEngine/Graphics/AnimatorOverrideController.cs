// Stand-in for UnityEngine.AnimatorOverrideController (Unity animation module): a controller that overrides another one's clips.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        // The controller whose clips this one overrides.
        [field: SerializeField]
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }
}
