// Stand-in for FishNet.Managing.Client.ClientManager (FishNet 3.10): the local client: connects to the in-process server (next frame), raises OnClientConnectionState, sends and receives broadcasts.
using System;
using System.Collections.Generic;
using FishNet.Broadcast;
using FishNet.Connection;
using FishNet.Serializing;
using FishNet.Transporting;
using UnityEngine;

namespace FishNet.Managing.Client
{
    public sealed class ClientManager : MonoBehaviour
    {
        private readonly Dictionary<Type, List<Delegate>> broadcastHandlers = new Dictionary<Type, List<Delegate>>();
        private NetworkConnection connection;

        public NetworkManager NetworkManager { get; private set; }

        /// <summary>True while connected to the server.</summary>
        public bool Started { get; private set; }

        /// <summary>This client's connection (the empty connection, ClientId -1, while not connected).</summary>
        public NetworkConnection Connection => connection ?? NetworkManager.EmptyConnection;

        /// <summary>Raised when the local client's connection state changes (Starting, Started, Stopping, Stopped).</summary>
        public event Action<ClientConnectionStateArgs> OnClientConnectionState;

        internal LocalConnectionState State { get; private set; } = LocalConnectionState.Stopped;

        internal void Initialize(NetworkManager networkManager)
        {
            NetworkManager = networkManager;
        }

        /// <summary>Starts connecting to the server at address:port; the connection is made at the start of the next frame.</summary>
        public bool StartConnection(string address, ushort port)
        {
            if (State != LocalConnectionState.Stopped)
            {
                NetworkManager.LogWarning("The client is already connecting or connected.");
                return false;
            }
            SetState(LocalConnectionState.Starting);
            NetworkManager.LocalTransport.Send(() => NetworkManager.ServerManager.AcceptLocalClient(address, port));
            return true;
        }

        /// <summary>Disconnects from the server: the client stops now, the server sees it at the start of the next frame.</summary>
        public bool StopConnection()
        {
            if (State == LocalConnectionState.Stopped)
            {
                return false;
            }
            if (!Started)
            {
                SetState(LocalConnectionState.Stopped);
                return true;
            }
            NetworkConnection lost = connection;
            StopLocal();
            ServerManagerOf().RemoveClient(lost, false);
            return true;
        }

        /// <summary>Registers a handler for broadcasts of type T sent by the server.</summary>
        public void RegisterBroadcast<T>(Action<T> handler) where T : struct, IBroadcast
        {
            if (handler == null)
            {
                return;
            }
            if (!broadcastHandlers.TryGetValue(typeof(T), out List<Delegate> handlers))
            {
                handlers = new List<Delegate>();
                broadcastHandlers[typeof(T)] = handlers;
            }
            handlers.Add(handler);
        }

        /// <summary>Sends a broadcast to the server: written with GenericWriter&lt;T&gt; now, read and handled there next frame.</summary>
        public void Broadcast<T>(T message) where T : struct, IBroadcast
        {
            if (!Started)
            {
                NetworkManager.LogWarning($"Cannot send broadcast {typeof(T).Name} to the server because the client is not connected.");
                return;
            }
            byte[] bytes = BroadcastSerializer.Write(message);
            NetworkConnection sender = connection;
            NetworkManager.LocalTransport.Send(() => ServerManagerOf().ReceiveBroadcast<T>(sender, bytes));
        }

        /// <summary>Delivery of a broadcast the server sent to this client's connection.</summary>
        internal void ReceiveBroadcast<T>(NetworkConnection target, byte[] bytes)
        {
            if (!Started || !ReferenceEquals(connection, target))
            {
                return;
            }
            T message = BroadcastSerializer.Read<T>(bytes, NetworkManager);
            if (!broadcastHandlers.TryGetValue(typeof(T), out List<Delegate> handlers) || handlers.Count == 0)
            {
                NetworkManager.LogWarning($"Broadcast {typeof(T).Name} arrived but no handler is registered for it on the client.");
                return;
            }
            foreach (Delegate handler in handlers.ToArray())
            {
                ((Action<T>)handler)(message);
            }
        }

        /// <summary>The server accepted this client with that connection.</summary>
        internal void OnConnected(NetworkConnection accepted)
        {
            connection = accepted;
            Started = true;
            SetState(LocalConnectionState.Started);
        }

        /// <summary>The connection could not be made.</summary>
        internal void OnConnectFailed()
        {
            SetState(LocalConnectionState.Stopped);
        }

        /// <summary>The server dropped this client's connection.</summary>
        internal void OnDisconnectedByServer(NetworkConnection lost)
        {
            if (Started && ReferenceEquals(connection, lost))
            {
                StopLocal();
            }
        }

        private void StopLocal()
        {
            SetState(LocalConnectionState.Stopping);
            Started = false;
            ServerManagerOf().DeinitializeClientObjects();
            connection = null;
            SetState(LocalConnectionState.Stopped);
        }

        private FishNet.Managing.Server.ServerManager ServerManagerOf()
        {
            return NetworkManager.ServerManager;
        }

        private void SetState(LocalConnectionState state)
        {
            State = state;
            NetworkManager.Log($"Local client is {state.ToString().ToLower()} for {NetworkManager.LocalTransport.GetType().Name}.");
            OnClientConnectionState?.Invoke(new ClientConnectionStateArgs(state));
        }
    }
}
