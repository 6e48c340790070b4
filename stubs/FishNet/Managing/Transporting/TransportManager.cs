// Stand-in for FishNet.Managing.Transporting.TransportManager (FishNet 3.10): holds the transport the managers send through (here the in-process one).
using FishNet.Transporting;
using UnityEngine;

namespace FishNet.Managing.Transporting
{
    public sealed class TransportManager : MonoBehaviour
    {
        public NetworkManager NetworkManager { get; private set; }

        public Transport Transport { get; private set; }

        internal void Initialize(NetworkManager networkManager, Transport transport)
        {
            NetworkManager = networkManager;
            Transport = transport;
            transport.Initialize(networkManager);
        }
    }
}
