// Stand-in for FishNet.InstanceFinder (FishNet 3.10): static access to the NetworkManager of the scene and its managers.
using FishNet.Managing;
using FishNet.Managing.Client;
using FishNet.Managing.Server;
using FishNet.Managing.Transporting;
using UnityEngine;

namespace FishNet
{
    public static class InstanceFinder
    {
        private static NetworkManager networkManager;

        /// <summary>The first NetworkManager created (or found in the scene).</summary>
        public static NetworkManager NetworkManager
        {
            get
            {
                if (networkManager == null)
                {
                    networkManager = FindInScene();
                }
                return networkManager;
            }
        }

        public static ServerManager ServerManager
        {
            get
            {
                NetworkManager manager = NetworkManager;
                return manager == null ? null : manager.ServerManager;
            }
        }

        internal static void Register(NetworkManager manager)
        {
            if (networkManager == null)
            {
                networkManager = manager;
            }
        }

        internal static void Unregister(NetworkManager manager)
        {
            if (ReferenceEquals(networkManager, manager))
            {
                networkManager = null;
            }
        }

        internal static void Reset()
        {
            networkManager = null;
        }

        private static NetworkManager FindInScene()
        {
            foreach (GameObject gameObject in StandIn.Engine.AllGameObjects)
            {
                NetworkManager manager = gameObject.GetComponent<NetworkManager>();
                if (manager != null)
                {
                    return manager;
                }
            }
            return null;
        }
    }
}
