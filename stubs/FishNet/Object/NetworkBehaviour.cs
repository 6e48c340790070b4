// Stand-in for FishNet.Object.NetworkBehaviour (FishNet 3.10): a MonoBehaviour of a network object, with its server/client/owner state and the spawn callbacks.
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Managing.Client;
using FishNet.Managing.Server;
using UnityEngine;

namespace FishNet.Object
{
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        private NetworkObject networkObject;

        /// <summary>Index of this behaviour within its NetworkObject (written by Writer.WriteNetworkBehaviour).</summary>
        internal byte ComponentIndex { get; private set; }

        /// <summary>FishNet's weaver gives every NetworkBehaviour a public virtual Awake; five project classes override it.</summary>
        public virtual void Awake()
        {
        }

        /// <summary>The NetworkObject if this behaviour is spawned, else null.</summary>
        internal NetworkObject SpawnedNetworkObject => networkObject != null && networkObject.IsSpawned ? networkObject : null;

        /// <summary>The manager that spawned this object (before spawning, the scene's manager).</summary>
        public NetworkManager NetworkManager
        {
            get
            {
                if (networkObject != null && networkObject.NetworkManager != null)
                {
                    return networkObject.NetworkManager;
                }
                return InstanceFinder.NetworkManager;
            }
        }

        public ServerManager ServerManager
        {
            get
            {
                NetworkManager manager = NetworkManager;
                return manager == null ? null : manager.ServerManager;
            }
        }

        /// <summary>True while the object is spawned on the server (set before OnStartServer).</summary>
        public bool IsServer => networkObject != null && networkObject.IsServerInitialized;

        /// <summary>True when the local client is active for this object (in host mode: as soon as the server spawned it and the client is connected).</summary>
        public bool IsClient
        {
            get
            {
                if (networkObject == null)
                {
                    return false;
                }
                if (networkObject.IsServerInitialized)
                {
                    return networkObject.NetworkManager != null && networkObject.NetworkManager.IsClient;
                }
                return networkObject.IsClientInitialized;
            }
        }

        public bool IsHost => IsServer && IsClient;

        /// <summary>True if the local client owns this object.</summary>
        public bool IsOwner
        {
            get
            {
                if (!IsClient)
                {
                    return false;
                }
                NetworkConnection owner = Owner;
                return owner != null && owner.ClientId >= 0 && ReferenceEquals(owner, LocalConnection);
            }
        }

        /// <summary>The owning client (the empty connection, ClientId -1, when none).</summary>
        public new NetworkConnection Owner
        {
            get
            {
                if (networkObject != null)
                {
                    return networkObject.Owner;
                }
                NetworkManager manager = NetworkManager;
                return manager == null ? null : manager.EmptyConnection;
            }
        }

        /// <summary>The local client's connection (the empty connection, ClientId -1, while not connected).</summary>
        public NetworkConnection LocalConnection
        {
            get
            {
                NetworkManager manager = NetworkManager;
                return manager == null ? null : manager.ClientManager.Connection;
            }
        }

        internal void SetNetworkObject(NetworkObject nob, byte componentIndex)
        {
            networkObject = nob;
            ComponentIndex = componentIndex;
        }

        /// <summary>Called first when the object is spawned (before OnStartServer).</summary>
        public virtual void OnStartNetwork()
        {
        }

        /// <summary>Called last when the object is despawned.</summary>
        public virtual void OnStopNetwork()
        {
        }

        /// <summary>Called when the server spawns the object.</summary>
        public virtual void OnStartServer()
        {
        }

        /// <summary>Called when the server despawns the object (after OnStopClient).</summary>
        public virtual void OnStopServer()
        {
        }

        /// <summary>Called when the local client starts observing the object (the frame after its spawn, or after the client authenticated).</summary>
        public virtual void OnStartClient()
        {
        }

        /// <summary>Called when the object despawns on the local client or the client stops.</summary>
        public virtual void OnStopClient()
        {
        }

        /// <summary>Despawns this behaviour's object.</summary>
        public void Despawn(DespawnType? despawnType = null)
        {
            NetworkObject nob = SpawnedNetworkObject;
            if (nob == null)
            {
                Debug.LogWarning($"Cannot despawn {name}: it is not spawned.");
                return;
            }
            nob.NetworkManager.ServerManager.Despawn(nob, despawnType);
        }

        /// <summary>Despawns another object.</summary>
        public void Despawn(GameObject go, DespawnType? despawnType = null)
        {
            ServerManager server = ServerManager;
            if (server == null)
            {
                Debug.LogWarning("Cannot despawn: there is no NetworkManager.");
                return;
            }
            server.Despawn(go, despawnType);
        }
    }
}
