// Stand-in for FishNet.Transporting.ClientConnectionStateArgs (FishNet 3.10): argument of ClientManager.OnClientConnectionState.
namespace FishNet.Transporting
{
    public struct ClientConnectionStateArgs
    {
        public LocalConnectionState ConnectionState;
        public int TransportIndex;

        public ClientConnectionStateArgs(LocalConnectionState connectionState, int transportIndex)
        {
            ConnectionState = connectionState;
            TransportIndex = transportIndex;
        }
    }
}
