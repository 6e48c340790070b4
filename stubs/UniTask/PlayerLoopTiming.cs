// Stand-in for Cysharp.Threading.Tasks.PlayerLoopTiming (UniTask): the stage of the frame a wait is checked in.
namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update = 8,
        PreLateUpdate = 10,
        LastPreLateUpdate = 11,
        PostLateUpdate = 12,
        LastPostLateUpdate = 13
    }
}
