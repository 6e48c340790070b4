// Stand-in for FishNet.Transporting.RemoteConnectionStateArgs (FishNet 3.10): argument of ServerManager.OnRemoteConnectionState.
namespace FishNet.Transporting
{
    /// <summary>
    /// Holds only the state, whereas FishNet's struct also carries the ConnectionId of the remote
    /// connection.
    /// </summary>
    public struct RemoteConnectionStateArgs
    {
        public RemoteConnectionState ConnectionState;

        public RemoteConnectionStateArgs(RemoteConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }
    }
}
