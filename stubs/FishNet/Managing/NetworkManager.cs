// Stand-in for FishNet.Managing.NetworkManager (FishNet 3.10): the component that holds the server, client and transport managers (created on first use, so they work before the object is activated).
using FishNet.Connection;
using FishNet.Managing.Client;
using FishNet.Managing.Server;
using FishNet.Managing.Transporting;
using FishNet.Transporting;
using UnityEngine;

namespace FishNet.Managing
{
    public sealed class NetworkManager : MonoBehaviour
    {
        private ServerManager serverManager;
        private ClientManager clientManager;
        private TransportManager transportManager;
        private NetworkConnection emptyConnection;

        public ServerManager ServerManager
        {
            get
            {
                EnsureInitialized();
                return serverManager;
            }
        }

        public ClientManager ClientManager
        {
            get
            {
                EnsureInitialized();
                return clientManager;
            }
        }

        public TransportManager TransportManager
        {
            get
            {
                EnsureInitialized();
                return transportManager;
            }
        }

        /// <summary>True while the server is started.</summary>
        public bool IsServer => ServerManager.Started;

        /// <summary>True while the local client is connected.</summary>
        public bool IsClient => ClientManager.Started;

        /// <summary>The connection used where there is none (ClientId -1): an unowned object's Owner, LocalConnection before connecting.</summary>
        internal NetworkConnection EmptyConnection
        {
            get
            {
                if (emptyConnection == null)
                {
                    emptyConnection = new NetworkConnection(this, -1);
                }
                return emptyConnection;
            }
        }

        internal LocalTransport LocalTransport => (LocalTransport)TransportManager.Transport;

        public void Log(string value)
        {
            Debug.Log(value);
        }

        public void LogWarning(string value)
        {
            Debug.LogWarning(value);
        }

        public void LogError(string value)
        {
            Debug.LogError(value);
        }

        private void Awake()
        {
            EnsureInitialized();
        }

        private void OnDestroy()
        {
            if (serverManager != null && serverManager.Started)
            {
                serverManager.StopConnection(false);
            }
            if (clientManager != null && clientManager.Started)
            {
                clientManager.StopConnection();
            }
            InstanceFinder.Unregister(this);
        }

        private void EnsureInitialized()
        {
            if (serverManager != null)
            {
                return;
            }
            InstanceFinder.Register(this);
            TransportLoop.EnsureHooked();

            transportManager = gameObject.GetComponent<TransportManager>();
            if (transportManager == null)
            {
                transportManager = gameObject.AddComponent<TransportManager>();
            }
            // This stub always uses its in-process LocalTransport and adds one when it is absent;
            // FishNet instead uses the Transport assigned to the TransportManager and adds Tugboat
            // only when none is set.
            Transport transport = gameObject.GetComponent<LocalTransport>();
            if (transport == null)
            {
                transport = gameObject.AddComponent<LocalTransport>();
            }
            transportManager.Initialize(this, transport);

            clientManager = gameObject.GetComponent<ClientManager>();
            if (clientManager == null)
            {
                clientManager = gameObject.AddComponent<ClientManager>();
            }
            ServerManager server = gameObject.GetComponent<ServerManager>();
            if (server == null)
            {
                server = gameObject.AddComponent<ServerManager>();
            }
            clientManager.Initialize(this);
            server.Initialize(this);
            serverManager = server;
        }
    }
}
