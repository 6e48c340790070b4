/*
 * Tracks the IDs of power-ups a character has picked up and syncs their count to clients.
 * CollectPowerUp consumes the entity, posts a buff event for the character and records the ID; the
 * server then broadcasts the new count. When the character dies, about half the stored IDs are
 * respawned as power-ups nearby and removed from the list. Each client asks the server for the
 * current count on start. Every count change reaches listeners through onPowerUpCountChanged.
 */
using System.Collections.Generic;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    using FishNet.Object.Synchronizing;

    [RequireComponent(typeof(ArenaCharacter))]
    public class PowerUpCollector : NetworkBehaviour
    {
        private ArenaCharacter character;
        private List<string> collectedPowerUps = new List<string>();
        /// <summary>
        /// Once the list holds this many IDs, CollectPowerUp returns before touching the entity, so
        /// the power-up stays in the world.
        /// </summary>
        private int maxCollectCount = 10;
        /// <summary>
        /// Drops land within this distance of the character on both X and Z, inside a 6×6 square.
        /// </summary>
        private float dropRange = 3f;
        
        public event OnPowerUpCountChanged onPowerUpCountChanged;

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Passing LocalConnection lets the server answer only this client. RequireOwnership =
            // false allows clients that do not own the character to ask.
            ServerRpcRequestSyncCollectedPowerUps(LocalConnection);
        }

        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSyncCollectedPowerUps(NetworkConnection connection)
        {
            TargetRpcSyncCollectedPowerUps(connection, collectedPowerUps.Count);
        }

        [TargetRpc]
        private void TargetRpcSyncCollectedPowerUps(NetworkConnection connection, int count)
        {
            DoShowCollectedPowerUp(count);
        }

        public void CollectPowerUp(PowerUpEntity powerUpEntity)
        {
            if (collectedPowerUps.Count == maxCollectCount)
                return;

            // The entity is marked collected and removed before its buff is posted and its ID
            // stored.
            powerUpEntity.SetCollected();
            powerUpEntity.Remove();

            ApplyPowerUp(powerUpEntity.PowerUpData.PowerUpBuffID);

            collectedPowerUps.Add(powerUpEntity.PowerUpData.ID);
            // The list changes wherever this runs, but only the server broadcasts the count.
            if (IsServer)
            {
                ClientRpcUpdateCollectedPowerUp(collectedPowerUps.Count);
            }
        }

        /// <summary>
        /// Use Buff Entity
        /// </summary>
        /// <param name="powerUpBuffID"></param>
        private void ApplyPowerUp(string powerUpBuffID)
        {
            // The character is passed as both the source and the target of the buff.
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeBuff, new TakeBuffData(character, character, powerUpBuffID));
        }

        [ObserversRpc]
        private void ClientRpcUpdateCollectedPowerUp(int count)
        {
            DoShowCollectedPowerUp(count);
        }

        private void DoShowCollectedPowerUp(int count)
        {
            Debug.Log("do show collected power up");
            onPowerUpCountChanged?.Invoke(count);
        }

        private void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            DropPowerUps(collectedPowerUps);
        }

        private void DropPowerUps(List<string> collectedPowerUps)
        {
            if (collectedPowerUps.Count == 0)
                return;

            // With 5 IDs, 5/2f = 2.5 truncates to 2 drops; with 1 ID, the result 0 is raised to 1,
            // so a non-empty list always drops something.
            var dropCount = Mathf.Max(1, (int) (collectedPowerUps.Count / 2f));
            for (int i = 0; i < dropCount; i++)
            {
                Vector3 dropPosition = GetRandomDropPosition();
                CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(
                    CoreGameplayEventID.CreatePowerUp,
                    new CreatePowerUpEventData(collectedPowerUps[i], dropPosition));
            }

            // Drops come from the front of the list, the earliest pickups, and are removed only
            // after all create events are posted.
            collectedPowerUps.RemoveRange(0, dropCount);
            if (IsServer)
            {
                ClientRpcUpdateCollectedPowerUp(collectedPowerUps.Count);
            }
        }

        private Vector3 GetRandomDropPosition()
        {
            float offsetX = Random.Range(-dropRange, dropRange);
            float offsetZ = Random.Range(-dropRange, dropRange);
            // Y is left unchanged, so drops spawn at the character's height.
            var position = transform.position + new Vector3(offsetX, 0, offsetZ);
            Debug.Log($"random position {position}");
            
            return position;
        }

        public override void Awake()
        {
            // The guard makes the death subscription happen only once per instance, and only if no
            // character was already assigned.
            if (character == null)
            {
                character = GetComponent<ArenaCharacter>();
                character.onUnitDie += OnUnitDie;
            }
        }
    }
}
