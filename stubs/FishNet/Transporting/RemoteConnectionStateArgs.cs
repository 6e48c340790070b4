// Stand-in for FishNet.Transporting.RemoteConnectionStateArgs (FishNet 3.10): argument of ServerManager.OnRemoteConnectionState.
namespace FishNet.Transporting
{
    public struct RemoteConnectionStateArgs
    {
        public RemoteConnectionState ConnectionState;
        public int ConnectionId;
        public int TransportIndex;

        public RemoteConnectionStateArgs(RemoteConnectionState connectionState, int connectionId, int transportIndex)
        {
            ConnectionState = connectionState;
            ConnectionId = connectionId;
            TransportIndex = transportIndex;
        }
    }
}
