/*
 * Keeps the network players by user id. On the server it watches remote connections and, when one
 * stops, posts NetworkPlayerDisconnect with the player that connection owns. SyncData asks the
 * server for the current map: the server RPC answers with a target RPC to the given connection,
 * which replaces the local map and then runs the stored callback.
 */
using System;
using System.Collections.Generic;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Transporting;
using UnityEngine;

namespace QuavoVan
{
    public class ArenaPlayerManager : NetworkBehaviour
    {
        [SerializeField]
        private GameObject playerPrefab;

        private Dictionary<int, ArenaNetworkPlayer> players = new Dictionary<int, ArenaNetworkPlayer>();

        /// <summary>
        /// Only one pending callback is held; a second SyncData before the reply replaces the
        /// first.
        /// </summary>
        private Action onSyncDataSuccess;

        public override void OnStartServer()
        {
            base.OnStartServer();
            ServerManager.OnRemoteConnectionState += OnRemoteConnectionState;
        }

        public override void OnStopServer()
        {
            base.OnStopServer();
            ServerManager.OnRemoteConnectionState -= OnRemoteConnectionState;
        }

        private void OnRemoteConnectionState(NetworkConnection connection, RemoteConnectionStateArgs args)
        {
            if (args.ConnectionState != RemoteConnectionState.Stopped)
            {
                return;
            }

            foreach (var player in players.Values)
            {
                if (player.Owner == connection)
                {
                    ArenaNetworkEventManager.networkEventDispatcher.PostEvent(NetworkEventID.NetworkPlayerDisconnect, player);
                    // Stops at the first player owned by the connection, so one stop posts at most
                    // one event.
                    return;
                }
            }
        }

        public GameObject SpawnPlayerFor(NetworkConnection connection)
        {
            var player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            // Spawning does not put the player in the map; AddPlayer does that.
            ServerManager.Spawn(player, connection);
            return player;
        }

        public bool CheckExistPlayer(int userId)
        {
            return players.ContainsKey(userId);
        }

        public ArenaNetworkPlayer GetPlayer(int userId)
        {
            return players.TryGetValue(userId, out var player) ? player : null;
        }

        public void AddPlayer(int userId, ArenaNetworkPlayer player)
        {
            // A repeated user id replaces the earlier player.
            players[userId] = player;
        }

        public void RemovePlayer(int userId)
        {
            players.Remove(userId);
        }

        public IEnumerable<ArenaNetworkPlayer> GetCurrentPlayers()
        {
            // This is a live view of the map, so adding or removing players while enumerating it
            // throws.
            return players.Values;
        }

        public void SyncData(NetworkConnection connection, Action onDone)
        {
            onSyncDataSuccess = onDone;
            ServerRpcSyncData(connection);
        }

        /// <summary>
        /// RequireOwnership = false lets any client call this, not only the object's owner.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcSyncData(NetworkConnection connection)
        {
            TargetRpcSyncData(connection, players);
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, Dictionary<int, ArenaNetworkPlayer> currentPlayers)
        {
            players = currentPlayers;
            onSyncDataSuccess?.Invoke();
        }
    }
}
