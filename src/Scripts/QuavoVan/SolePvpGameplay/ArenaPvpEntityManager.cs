/*
 * Tracks the arena's entities and a map from player id to that player's character, and keeps the
 * map in step between server and clients. A client pulls the server's whole map through SyncData:
 * a request goes to the server, and the reply goes back only to the requesting connection. The
 * server pushes single changes to all observers through SetUserHero. Entities join the list late
 * in the frame, with a generated id.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class ArenaPvpEntityManager : QuavoVan.CoreGameplay.CoreEntityManager
    {
        public Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter> UserHeroes { get; protected set; } = new Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter>();
        
        /// <summary>
        /// Only the latest callback is held, so a second SyncData before the reply replaces the
        /// first.
        /// </summary>
        private Action onSyncDataSuccess;
        
        public void SyncData(NetworkConnection connection, Action callback)
        {
            onSyncDataSuccess = callback;
            ServerRpcSyncData(connection);
        }
        
        /// <summary>
        /// Any client may call this, even without owning the object.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcSyncData(NetworkConnection connection)
        {
            Debug.Log("request sync entity");
            TargetRpcSyncData(connection, UserHeroes);
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter> userHeroes)
        {
            // The whole map is replaced rather than merged, so local entries set before the reply
            // are lost.
            UserHeroes = userHeroes;
            onSyncDataSuccess?.Invoke();

            Debug.Log("entity manager sync done");
        }
        
        public override async void AddEntity(IArenaEntity entity)
        {
            // The add waits until the frame's last post-late-update, so until then the entity is
            // missing from GetEntities and has no id. Because the method is async void, callers
            // cannot await this.
            await UniTask.Yield(PlayerLoopTiming.LastPostLateUpdate);
            arenaEntities.Add(entity);
            entity.SetID(GenerateID());
        }
        
        public override void RemoveEntity(IArenaEntity entity)
        {
            arenaEntities.Remove(entity);
        }

        public IEnumerable<IArenaEntity> GetEntities()
        {
            // This returns the live list, so later adds and removes show through to the caller.
            return arenaEntities;
        }
        
        public void SetUserHero(int id, QuavoVan.CoreGameplay.ArenaCharacter userCharacter)
        {
            DoSetUserHero(id, userCharacter);
            // On the server, the change is applied here and again on each observer; on a client,
            // it stays local.
            if (IsServer)
            {
                ClientRpcSetUserHero(id, userCharacter);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetUserHero(int id, QuavoVan.CoreGameplay.ArenaCharacter userCharacter)
        {
            DoSetUserHero(id, userCharacter);
        }
        
        private void DoSetUserHero(int id, QuavoVan.CoreGameplay.ArenaCharacter userCharacter)
        {
            if (UserHeroes.ContainsKey(id))
            {
                UserHeroes[id] = userCharacter;
                return;
            }
            UserHeroes.Add(id, userCharacter);
        }

        public QuavoVan.CoreGameplay.ArenaHero GetUserHero(int playerId)
        {
            if (UserHeroes.TryGetValue(playerId, out var userCharacter))
            {
                // This also returns null when the stored character is not an ArenaHero.
                return userCharacter as QuavoVan.CoreGameplay.ArenaHero;
            }
            return null;
        }

        public int GetPlayerId(QuavoVan.CoreGameplay.ArenaHero hero)
        {
            // A linear scan returns the first matching key, or -1 when the hero is absent.
            foreach (var user in UserHeroes)
            {
                if (user.Value == hero)
                {
                    return user.Key;
                }
            }
            return -1;
        }
        
        private List<IArenaEntity> arenaEntities = new List<IArenaEntity>();
    }
}
