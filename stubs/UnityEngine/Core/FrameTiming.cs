// Stand-in for the points of Unity's player loop where queued continuations run (used by the UniTask stand-in).
namespace StandIn
{
    public enum FrameTiming
    {
        Update,
        LastPostLateUpdate
    }
}
