// Stand-in for FishNet.Transporting.ClientConnectionStateArgs (FishNet 3.10): argument of ClientManager.OnClientConnectionState.
namespace FishNet.Transporting
{
    /// <summary>
    /// FishNet's version also carries the transport index.
    /// </summary>
    public struct ClientConnectionStateArgs
    {
        public LocalConnectionState ConnectionState;

        public ClientConnectionStateArgs(LocalConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }
    }
}
