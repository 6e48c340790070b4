// Stand-in for FishNet.Object.NetworkObject (FishNet 3.10): the spawned identity of an object (id, owner, server/client state) shared by its NetworkBehaviours.
using System;
using FishNet.Connection;
using FishNet.Managing;
using UnityEngine;

namespace FishNet.Object
{
    public sealed class NetworkObject : MonoBehaviour
    {
        private NetworkBehaviour[] networkBehaviours = new NetworkBehaviour[0];
        private NetworkConnection owner;

        /// <summary>Id given when spawned; -1 when not spawned.</summary>
        public int ObjectId { get; private set; } = -1;

        /// <summary>The manager that spawned this object.</summary>
        public NetworkManager NetworkManager { get; private set; }

        /// <summary>The owning client (the empty connection, ClientId -1, when none).</summary>
        public new NetworkConnection Owner
        {
            get
            {
                if (owner != null)
                {
                    return owner;
                }
                NetworkManager manager = NetworkManager != null ? NetworkManager : InstanceFinder.NetworkManager;
                return manager == null ? null : manager.EmptyConnection;
            }
        }

        /// <summary>True from spawn until despawn.</summary>
        public bool IsSpawned => ObjectId >= 0;

        /// <summary>True for objects of the scene, spawned when the server started.</summary>
        public bool IsSceneObject { get; private set; }

        internal bool IsServerInitialized { get; private set; }

        internal bool IsClientInitialized { get; private set; }

        /// <summary>Gives the object to another client (null: to no one).</summary>
        public void GiveOwnership(NetworkConnection newOwner)
        {
            if (!IsServerInitialized)
            {
                Debug.LogWarning($"Cannot give ownership of {name}: it is not spawned on the server.");
                return;
            }
            owner = newOwner != null && newOwner.ClientId >= 0 ? newOwner : NetworkManager.EmptyConnection;
        }

        internal NetworkBehaviour GetNetworkBehaviour(byte componentIndex)
        {
            return componentIndex < networkBehaviours.Length ? networkBehaviours[componentIndex] : null;
        }

        internal void SetSpawned(NetworkManager networkManager, int objectId, NetworkConnection ownerConnection, bool isSceneObject, NetworkBehaviour[] behaviours)
        {
            NetworkManager = networkManager;
            ObjectId = objectId;
            owner = ownerConnection;
            IsSceneObject = isSceneObject;
            networkBehaviours = behaviours;
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].SetNetworkObject(this, (byte)i);
            }
        }

        /// <summary>Server side start: OnStartNetwork then OnStartServer on every behaviour.</summary>
        internal void InitializeServer()
        {
            IsServerInitialized = true;
            foreach (NetworkBehaviour nb in networkBehaviours)
            {
                nb.OnStartNetwork();
            }
            foreach (NetworkBehaviour nb in networkBehaviours)
            {
                nb.OnStartServer();
            }
        }

        /// <summary>Client side start (the local client observes the object): OnStartClient on every behaviour.</summary>
        internal void InitializeClient()
        {
            IsClientInitialized = true;
            foreach (NetworkBehaviour nb in networkBehaviours)
            {
                Run(nb.OnStartClient, true);
            }
        }

        /// <summary>Client side stop: OnStopClient on every behaviour.</summary>
        internal void DeinitializeClient(bool catchErrors)
        {
            if (!IsClientInitialized)
            {
                return;
            }
            foreach (NetworkBehaviour nb in networkBehaviours)
            {
                Run(nb.OnStopClient, catchErrors);
            }
            IsClientInitialized = false;
        }

        /// <summary>Despawn: OnStopClient (if started on the client), OnStopServer, OnStopNetwork; then not spawned.</summary>
        internal void Deinitialize(bool catchErrors)
        {
            try
            {
                DeinitializeClient(true);
                if (IsServerInitialized)
                {
                    foreach (NetworkBehaviour nb in networkBehaviours)
                    {
                        Run(nb.OnStopServer, catchErrors);
                    }
                }
                foreach (NetworkBehaviour nb in networkBehaviours)
                {
                    Run(nb.OnStopNetwork, catchErrors);
                }
            }
            finally
            {
                IsServerInitialized = false;
                IsClientInitialized = false;
                ObjectId = -1;
            }
        }

        private static void Run(Action callback, bool catchErrors)
        {
            if (!catchErrors)
            {
                callback();
                return;
            }
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }
        }

        private void OnDestroy()
        {
            if (IsSpawned && NetworkManager != null)
            {
                NetworkManager.ServerManager.OnSpawnedObjectDestroyed(this);
            }
        }
    }
}
