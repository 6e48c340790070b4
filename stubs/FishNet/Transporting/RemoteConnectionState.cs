// Stand-in for FishNet.Transporting.RemoteConnectionState (FishNet 3.10): state of a client's connection as the server sees it.
namespace FishNet.Transporting
{
    public enum RemoteConnectionState : byte
    {
        Stopped = 0,
        Started = 2
    }
}
