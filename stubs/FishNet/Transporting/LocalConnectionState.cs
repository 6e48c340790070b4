// Stand-in for FishNet.Transporting.LocalConnectionState (FishNet 3.10): state of the local server or client socket.
namespace FishNet.Transporting
{
    public enum LocalConnectionState : byte
    {
        Stopped = 0,
        Starting = 1,
        Started = 2,
        Stopping = 3
    }
}
