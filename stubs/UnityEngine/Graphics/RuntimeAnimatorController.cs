// Stand-in for UnityEngine.RuntimeAnimatorController (Unity animation module): an animator controller asset, no states.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }
    }
}
