// Stand-in for FishNet.Managing.Server.ServerManager (FishNet 3.10): the in-process server: start/stop, the connected clients, authentication, broadcasts, spawning and despawning network objects.
using System;
using System.Collections.Generic;
using FishNet.Authenticating;
using FishNet.Broadcast;
using FishNet.Connection;
using FishNet.Managing.Logging;
using FishNet.Object;
using FishNet.Serializing;
using FishNet.Transporting;
using UnityEngine;

namespace FishNet.Managing.Server
{
    public sealed class ServerManager : MonoBehaviour
    {
        /// <summary>How long (seconds) a connecting client keeps trying while no server listens, as a real client's connect timeout.</summary>
        private const float ConnectTimeout = 10f;

        private readonly Dictionary<Type, List<BroadcastHandler>> broadcastHandlers = new Dictionary<Type, List<BroadcastHandler>>();
        private readonly Dictionary<int, NetworkConnection> clients = new Dictionary<int, NetworkConnection>();
        private readonly Dictionary<int, NetworkObject> spawned = new Dictionary<int, NetworkObject>();
        private readonly List<NetworkObject> spawnOrder = new List<NetworkObject>();
        private Authenticator authenticator;
        private bool starting;
        private int nextObjectId;
        private int nextClientId;

        private struct BroadcastHandler
        {
            public Delegate Handler;
            public bool RequireAuthentication;
        }

        public NetworkManager NetworkManager { get; private set; }

        /// <summary>True once the server is listening (the frame after StartConnection) until StopConnection.</summary>
        public bool Started { get; private set; }

        /// <summary>Raised when a client connects (Started) or its connection stops (Stopped).</summary>
        public event Action<NetworkConnection, RemoteConnectionStateArgs> OnRemoteConnectionState;

        private LocalTransport Transport => NetworkManager.LocalTransport;

        internal void Initialize(NetworkManager networkManager)
        {
            NetworkManager = networkManager;
        }

        // ---------------------------------------------------------------- start / stop

        /// <summary>Starts the server on the port (bind address from the transport); it is Started at the start of the next frame, when the scene's network objects are spawned.</summary>
        public bool StartConnection(ushort port)
        {
            if (Started || starting)
            {
                NetworkManager.LogWarning("The server is already started.");
                return false;
            }
            Transport.SetPort(port);
            starting = true;
            LogState(LocalConnectionState.Starting);
            Transport.Send(OnTransportStarted);
            return true;
        }

        private void OnTransportStarted()
        {
            if (!starting)
            {
                return;
            }
            starting = false;
            Started = true;
            LogState(LocalConnectionState.Started);
            SpawnSceneObjects();
        }

        /// <summary>Stops the server: every client is disconnected and every spawned object despawned (instantiated ones destroyed).</summary>
        public bool StopConnection(bool sendDisconnectMessage)
        {
            // sendDisconnectMessage is ignored in this stub, and every client is dropped the same
            // way; FishNet uses it to decide whether clients are first sent a disconnect message.
            if (!Started)
            {
                bool wasStarting = starting;
                starting = false;
                return wasStarting;
            }
            LogState(LocalConnectionState.Stopping);
            foreach (NetworkConnection connection in new List<NetworkConnection>(clients.Values))
            {
                DropClient(connection);
            }
            foreach (NetworkObject nob in spawnOrder.ToArray())
            {
                DespawnInternal(nob, DespawnType.Destroy, !nob.IsSceneObject, true);
            }
            Started = false;
            LogState(LocalConnectionState.Stopped);
            return true;
        }

        private void LogState(LocalConnectionState state)
        {
            NetworkManager.Log($"Local server is {state.ToString().ToLower()} for {Transport.GetType().Name} on {Transport.GetServerBindAddress(IPAddressType.IPv4)}:{Transport.GetPort()}.");
        }

        // ---------------------------------------------------------------- connections and authentication

        /// <summary>Sets the authenticator: InitializeOnce(networkManager), then its results accept or refuse connections.</summary>
        public void SetAuthenticator(Authenticator value)
        {
            if (authenticator != null)
            {
                authenticator.OnAuthenticationResult -= OnAuthenticatorResult;
            }
            authenticator = value;
            if (value == null)
            {
                return;
            }
            value.InitializeOnce(NetworkManager);
            value.OnAuthenticationResult += OnAuthenticatorResult;
        }

        /// <summary>Delivery of the local client's connect request (sent by ClientManager.StartConnection).</summary>
        internal void AcceptLocalClient(string address, ushort port, float firstTry = -1f)
        {
            FishNet.Managing.Client.ClientManager client = NetworkManager.ClientManager;
            if (client.State != LocalConnectionState.Starting)
            {
                return;
            }
            if (firstTry < 0f)
            {
                firstTry = Time.time;
            }
            bool listening = Started && Transport.GetPort() == port;
            if (!listening)
            {
                if (Time.time - firstTry < ConnectTimeout)
                {
                    Transport.Send(() => AcceptLocalClient(address, port, firstTry));
                    return;
                }
                NetworkManager.LogWarning($"The client could not connect to {address}:{port}: no server is listening there.");
                client.OnConnectFailed();
                return;
            }

            NetworkConnection connection = new NetworkConnection(NetworkManager, nextClientId++);
            clients[connection.ClientId] = connection;
            NetworkManager.Log($"Remote connection started for Id {connection.ClientId}.");
            OnRemoteConnectionState?.Invoke(connection, new RemoteConnectionStateArgs(RemoteConnectionState.Started));
            client.OnConnected(connection);
            if (authenticator == null && IsConnected(connection))
            {
                Authenticate(connection);
            }
        }

        private void OnAuthenticatorResult(NetworkConnection connection, bool passed)
        {
            if (!IsConnected(connection))
            {
                return;
            }
            if (passed)
            {
                if (!connection.Authenticated)
                {
                    Authenticate(connection);
                }
            }
            else
            {
                connection.Disconnect(false);
            }
        }

        private void Authenticate(NetworkConnection connection)
        {
            connection.SetAuthenticated(true);
            if (IsLocalClient(connection))
            {
                foreach (NetworkObject nob in spawnOrder)
                {
                    QueueClientInitialize(nob);
                }
            }
        }

        /// <summary>Kicks a client: logs the message at the logging type and disconnects it immediately.</summary>
        public void Kick(NetworkConnection conn, KickReason kickReason, LoggingType loggingType = LoggingType.Common, string log = "")
        {
            // The kickReason argument is not used in this stub; FishNet passes it, with the client
            // id, to its OnClientKick event, which this stub does not have.
            if (!string.IsNullOrEmpty(log))
            {
                switch (loggingType)
                {
                    case LoggingType.Common:
                        NetworkManager.Log(log);
                        break;
                    case LoggingType.Warning:
                        NetworkManager.LogWarning(log);
                        break;
                    case LoggingType.Error:
                        NetworkManager.LogError(log);
                        break;
                }
            }
            if (conn != null)
            {
                conn.Disconnect(true);
            }
        }

        /// <summary>Drops the client now or after what was already sent to it (next frame).</summary>
        internal void RemoveClient(NetworkConnection connection, bool immediately)
        {
            if (connection == null)
            {
                return;
            }
            if (immediately)
            {
                DropClient(connection);
            }
            else
            {
                Transport.Send(() => DropClient(connection));
            }
        }

        /// <summary>The client's connection stops: OnRemoteConnectionState(Stopped), its owned objects despawn, the local client stops.</summary>
        private void DropClient(NetworkConnection connection)
        {
            if (!IsConnected(connection))
            {
                return;
            }
            connection.SetDisconnecting();
            clients.Remove(connection.ClientId);
            NetworkManager.Log($"Remote connection stopped for Id {connection.ClientId}.");
            OnRemoteConnectionState?.Invoke(connection, new RemoteConnectionStateArgs(RemoteConnectionState.Stopped));
            foreach (NetworkObject nob in spawnOrder.ToArray())
            {
                if (nob.IsSpawned && ReferenceEquals(nob.Owner, connection))
                {
                    DespawnInternal(nob, DespawnType.Destroy, true, true);
                }
            }
            NetworkManager.ClientManager.OnDisconnectedByServer(connection);
        }

        private bool IsConnected(NetworkConnection connection)
        {
            return connection != null
                && clients.TryGetValue(connection.ClientId, out NetworkConnection known)
                && ReferenceEquals(known, connection);
        }

        private bool IsLocalClient(NetworkConnection connection)
        {
            FishNet.Managing.Client.ClientManager client = NetworkManager.ClientManager;
            return client.Started && ReferenceEquals(client.Connection, connection);
        }

        /// <summary>True when the local client is connected and authenticated, so it observes spawned objects.</summary>
        private bool LocalClientReady
        {
            get
            {
                FishNet.Managing.Client.ClientManager client = NetworkManager.ClientManager;
                return client.Started && IsConnected(client.Connection) && client.Connection.Authenticated;
            }
        }

        // ---------------------------------------------------------------- broadcasts

        /// <summary>Registers a handler for broadcasts of type T sent by clients; with requireAuthentication, broadcasts from unauthenticated clients are dropped.</summary>
        public void RegisterBroadcast<T>(Action<NetworkConnection, T> handler, bool requireAuthentication = true) where T : struct, IBroadcast
        {
            if (handler == null)
            {
                return;
            }
            if (!broadcastHandlers.TryGetValue(typeof(T), out List<BroadcastHandler> handlers))
            {
                handlers = new List<BroadcastHandler>();
                broadcastHandlers[typeof(T)] = handlers;
            }
            handlers.Add(new BroadcastHandler { Handler = handler, RequireAuthentication = requireAuthentication });
        }

        /// <summary>Sends a broadcast to one client: written with GenericWriter&lt;T&gt; now, read and handled there next frame.</summary>
        public void Broadcast<T>(NetworkConnection connection, T message, bool requireAuthenticated = true) where T : struct, IBroadcast
        {
            if (!Started)
            {
                NetworkManager.LogWarning($"Cannot send broadcast {typeof(T).Name} because the server is not active.");
                return;
            }
            if (!IsConnected(connection))
            {
                NetworkManager.LogWarning($"Cannot send broadcast {typeof(T).Name}: the connection is not active.");
                return;
            }
            if (requireAuthenticated && !connection.Authenticated)
            {
                NetworkManager.LogWarning($"Cannot send broadcast {typeof(T).Name} to client {connection.ClientId} because it is not authenticated.");
                return;
            }
            byte[] bytes = BroadcastSerializer.Write(message);
            Transport.Send(() => NetworkManager.ClientManager.ReceiveBroadcast<T>(connection, bytes));
        }

        /// <summary>Delivery of a broadcast a client sent.</summary>
        internal void ReceiveBroadcast<T>(NetworkConnection sender, byte[] bytes)
        {
            if (!Started || !IsConnected(sender))
            {
                return;
            }
            if (!broadcastHandlers.TryGetValue(typeof(T), out List<BroadcastHandler> handlers) || handlers.Count == 0)
            {
                NetworkManager.LogWarning($"Broadcast {typeof(T).Name} arrived but no handler is registered for it on the server.");
                return;
            }
            T message = BroadcastSerializer.Read<T>(bytes, NetworkManager);
            foreach (BroadcastHandler handler in handlers.ToArray())
            {
                // This stub only drops the message when an unauthenticated client sends a
                // broadcast that requires authentication; FishNet kicks such a client instead.
                if (handler.RequireAuthentication && !sender.Authenticated)
                {
                    NetworkManager.LogWarning($"Broadcast {typeof(T).Name} from unauthenticated client {sender.ClientId} was dropped.");
                    continue;
                }
                ((Action<NetworkConnection, T>)handler.Handler)(sender, message);
            }
        }

        // ---------------------------------------------------------------- spawning

        /// <summary>Spawns the object (a NetworkObject is added when missing): object id, owner, OnStartNetwork and OnStartServer now; OnStartClient on the local client next frame.</summary>
        public void Spawn(GameObject go, NetworkConnection ownerConnection = null)
        {
            if (go == null)
            {
                NetworkManager.LogWarning("Cannot spawn a null object.");
                return;
            }
            NetworkObject nob = go.GetComponent<NetworkObject>();
            // This stub adds a NetworkObject when the object has none; FishNet logs an error and
            // does not spawn the object.
            if (nob == null)
            {
                nob = go.AddComponent<NetworkObject>();
            }
            Spawn(nob, ownerConnection);
        }

        /// <summary>Spawns the network object; see Spawn(GameObject, NetworkConnection).</summary>
        public void Spawn(NetworkObject nob, NetworkConnection ownerConnection = null)
        {
            if (!Started)
            {
                NetworkManager.LogWarning("Cannot spawn object because the server is not active.");
                return;
            }
            if (nob == null)
            {
                NetworkManager.LogWarning("Cannot spawn a null object.");
                return;
            }
            if (nob.IsSpawned)
            {
                NetworkManager.LogWarning($"Object {nob.name} is already spawned.");
                return;
            }
            SpawnInternal(nob, ownerConnection, false);
        }

        private void SpawnInternal(NetworkObject nob, NetworkConnection ownerConnection, bool isSceneObject)
        {
            NetworkConnection owner = ownerConnection != null && ownerConnection.IsValid ? ownerConnection : NetworkManager.EmptyConnection;
            int objectId = nextObjectId++;
            nob.SetSpawned(NetworkManager, objectId, owner, isSceneObject, CollectBehaviours(nob));
            spawned[objectId] = nob;
            spawnOrder.Add(nob);
            NetworkManager.Log($"Spawned {nob.name} (object id {objectId}) at {nob.transform.position} for client {owner.ClientId}.");
            nob.InitializeServer();
            if (LocalClientReady)
            {
                QueueClientInitialize(nob);
            }
        }

        /// <summary>The local client starts the object (OnStartClient) when the spawn message arrives, next frame.</summary>
        private void QueueClientInitialize(NetworkObject nob)
        {
            Transport.Send(() =>
            {
                if (nob != null && nob.IsSpawned && !nob.IsClientInitialized && LocalClientReady)
                {
                    nob.InitializeClient();
                }
            });
        }

        /// <summary>The network objects of the scene (the behaviours' nearest NetworkObject, or one added to the root) are spawned when the server starts.</summary>
        private void SpawnSceneObjects()
        {
            List<NetworkObject> sceneObjects = new List<NetworkObject>();
            foreach (GameObject root in new List<GameObject>(StandIn.Engine.AllGameObjects))
            {
                if (root == null || root.transform.parent != null)
                {
                    continue;
                }
                foreach (NetworkBehaviour nb in root.GetComponentsInChildren<NetworkBehaviour>(true))
                {
                    NetworkObject nob = NearestNetworkObject(nb.transform);
                    if (nob == null)
                    {
                        if (!root.activeSelf)
                        {
                            continue;
                        }
                        nob = root.AddComponent<NetworkObject>();
                    }
                    if (!nob.IsSpawned && !sceneObjects.Contains(nob) && IsActiveInHierarchy(nob.transform))
                    {
                        sceneObjects.Add(nob);
                    }
                }
            }
            foreach (NetworkObject nob in sceneObjects)
            {
                if (!nob.IsSpawned)
                {
                    SpawnInternal(nob, null, true);
                }
            }
        }

        private static NetworkBehaviour[] CollectBehaviours(NetworkObject nob)
        {
            List<NetworkBehaviour> result = new List<NetworkBehaviour>();
            foreach (NetworkBehaviour nb in nob.gameObject.GetComponentsInChildren<NetworkBehaviour>(true))
            {
                if (ReferenceEquals(NearestNetworkObject(nb.transform), nob))
                {
                    result.Add(nb);
                }
            }
            return result.ToArray();
        }

        private static NetworkObject NearestNetworkObject(Transform transform)
        {
            while (transform != null)
            {
                NetworkObject nob = transform.GetComponent<NetworkObject>();
                if (nob != null)
                {
                    return nob;
                }
                transform = transform.parent;
            }
            return null;
        }

        private static bool IsActiveInHierarchy(Transform transform)
        {
            while (transform != null)
            {
                if (!transform.gameObject.activeSelf)
                {
                    return false;
                }
                transform = transform.parent;
            }
            return true;
        }

        /// <summary>The spawned object with that id, or null.</summary>
        internal NetworkObject GetSpawned(int objectId)
        {
            return spawned.TryGetValue(objectId, out NetworkObject nob) ? nob : null;
        }

        // ---------------------------------------------------------------- despawning

        /// <summary>Despawns the object: OnStopClient, OnStopServer, then it is destroyed (Pool, or a scene object: deactivated).</summary>
        public void Despawn(GameObject go, DespawnType? despawnType = null)
        {
            if (go == null)
            {
                NetworkManager.LogWarning("Cannot despawn a null object.");
                return;
            }
            Despawn(go.GetComponent<NetworkObject>(), despawnType);
        }

        /// <summary>Despawns the network object; see Despawn(GameObject, DespawnType?).</summary>
        public void Despawn(NetworkObject nob, DespawnType? despawnType = null)
        {
            if (nob == null || !nob.IsSpawned)
            {
                NetworkManager.LogWarning("Cannot despawn an object that is not spawned.");
                return;
            }
            DespawnInternal(nob, despawnType ?? DespawnType.Destroy, true, false);
        }

        /// <summary>A spawned object is being destroyed without Despawn: it is despawned (callbacks only).</summary>
        internal void OnSpawnedObjectDestroyed(NetworkObject nob)
        {
            if (nob.IsSpawned)
            {
                DespawnInternal(nob, DespawnType.Destroy, false, true);
            }
        }

        /// <summary>Client-side stop of every object the local client started (its connection stopped).</summary>
        internal void DeinitializeClientObjects()
        {
            foreach (NetworkObject nob in spawnOrder.ToArray())
            {
                if (nob.IsClientInitialized)
                {
                    nob.DeinitializeClient(true);
                }
            }
        }

        private void DespawnInternal(NetworkObject nob, DespawnType despawnType, bool removeObject, bool catchErrors)
        {
            spawned.Remove(nob.ObjectId);
            spawnOrder.Remove(nob);
            nob.Deinitialize(catchErrors);
            if (!removeObject || nob == null)
            {
                return;
            }
            if (nob.IsSceneObject || despawnType == DespawnType.Pool)
            {
                nob.gameObject.SetActive(false);
            }
            else
            {
                UnityEngine.Object.Destroy(nob.gameObject);
            }
        }
    }
}
