// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of scripts that receive Awake/Start/Update/... messages.
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Message bookkeeping used by StandIn.Engine.
        internal bool HasAwoken;
        internal bool HasStarted;
    }
}
