/*
 * Keeps boolean character statuses on the server and mirrors their resolved values to clients over
 * FishNet RPCs. On the server each status type holds a CharacterStatus built with Or or And logic,
 * and adding or removing a modifier updates that one entry and broadcasts its new value to
 * observers. When a client starts, it asks the server for a full snapshot of every status. Until a
 * payload arrives, async reads wait, and sync reads return false for entries not yet received.
 * Initialize fills the server table, so modifiers added before it are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterStatusesController : ACharacterStatusController
    {
        /// <summary>
        /// Server-side table, replaced by Initialize. On the server, the indexer in the read
        /// methods throws for a type that has no entry here.
        /// </summary>
        private Dictionary<CharacterStatusType, CharacterStatus> serverValues =
            new Dictionary<CharacterStatusType, CharacterStatus>();

        /// <summary>
        /// Client-side copy of resolved values, written only by DoSyncData.
        /// </summary>
        private Dictionary<CharacterStatusType, bool> clientValues = new Dictionary<CharacterStatusType, bool>();

        /// <summary>
        /// True from client start until the first payload of any kind is applied;
        /// GetStatusValueAsync waits on it.
        /// </summary>
        private bool isWaitingForSyncData;

        public override void OnStartClient()
        {
            base.OnStartClient();

            // Set before the request goes out, so async reads made in the meantime wait for the
            // reply instead of returning false.
            this.isWaitingForSyncData = true;
            this.ServerRpcRequestSyncData(this.LocalConnection);
        }

        /// <summary>
        /// RequireOwnership is false so that every client, not only the owner, can request its
        /// snapshot.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSyncData(NetworkConnection connection)
        {
            this.ServerSyncData(connection);
        }

        private async void ServerSyncData(NetworkConnection connection)
        {
            var syncData = await this.CreateSyncData();

            // Sent only to the requesting connection, not to all observers.
            this.TargetRpcSyncData(connection, syncData);
        }

        private async Task<CharacterStatusSyncData> CreateSyncData()
        {
            var syncData = new CharacterStatusSyncData();

            // Runs on the server, so each await resolves from serverValues without waiting, and
            // Undefined is sent as false.
            foreach (CharacterStatusType statusType in Enum.GetValues(typeof(CharacterStatusType)))
            {
                syncData.syncValue.Add((int) statusType, await this.GetStatusValueAsync(statusType));
            }

            return syncData;
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, CharacterStatusSyncData syncData)
        {
            this.DoSyncData(syncData);
        }

        private void DoSyncData(CharacterStatusSyncData syncData)
        {
            foreach (var valuePair in syncData.syncValue)
            {
                // Works as an upsert, because full snapshots and single-status broadcasts both
                // arrive here and keys may already exist.
                if (this.clientValues.ContainsKey((CharacterStatusType) valuePair.Key))
                {
                    this.clientValues[(CharacterStatusType) valuePair.Key] = valuePair.Value;
                }
                else
                {
                    this.clientValues.Add((CharacterStatusType) valuePair.Key, valuePair.Value);
                }
            }

            // A single-status broadcast also clears this flag, so waiting readers can resume
            // before the full snapshot arrives.
            this.isWaitingForSyncData = false;
        }

        [ObserversRpc]
        private void ClientRpcSyncData(CharacterStatusSyncData syncData)
        {
            this.DoSyncData(syncData);
        }

        public override void Initialize()
        {
            this.serverValues = new Dictionary<CharacterStatusType, CharacterStatus>()
            {
                {CharacterStatusType.Died, new CharacterStatus(false, CharacterStatusLogic.Or)},
                {CharacterStatusType.Stun, new CharacterStatus(false, CharacterStatusLogic.Or)},
                {CharacterStatusType.CanBeStun, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.Knockback, new CharacterStatus(false, CharacterStatusLogic.Or)},
                {CharacterStatusType.CanBeKnockBack, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.CanTakeDamage, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.LockMovement, new CharacterStatus(false, CharacterStatusLogic.Or)},
                {CharacterStatusType.LockRotation, new CharacterStatus(false, CharacterStatusLogic.Or)},
                {CharacterStatusType.CanTakeHeal, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.CanBeTargeted, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.CanCastSpell, new CharacterStatus(true, CharacterStatusLogic.And)},
                {CharacterStatusType.CanTakeBuff, new CharacterStatus(true, CharacterStatusLogic.And)}
            };
        }

        public override bool GetStatusValue(CharacterStatusType status)
        {
            if (status == CharacterStatusType.Undefined)
            {
                return false;
            }

            // On the server the value is resolved from the status's modifiers. On clients it is
            // the last synced value.
            if (this.IsServer)
            {
                return this.serverValues[status].GetValue();
            }

            if (this.clientValues.TryGetValue(status, out var value))
            {
                return value;
            }

            return false;
        }

        public override async Task<bool> GetStatusValueAsync(CharacterStatusType status)
        {
            if (status == CharacterStatusType.Undefined)
            {
                return false;
            }

            if (this.IsServer)
            {
                return this.serverValues[status].GetValue();
            }

            if (this.isWaitingForSyncData)
            {
                // UniTask.WaitUntil checks the condition once per player-loop frame until the flag
                // clears.
                await UniTask.WaitUntil(() => this.isWaitingForSyncData == false);
            }

            if (this.clientValues.TryGetValue(status, out var value))
            {
                return value;
            }

            return false;
        }

        public override void AddStatusModifier(CharacterStatusModifier modifier)
        {
            if (!this.serverValues.TryGetValue(modifier.statusType, out var status))
            {
                return;
            }

            // On a non-server instance this changes only the local entry and nothing is broadcast,
            // and client reads use clientValues rather than this table.
            status.AddModifier(modifier.value);

            if (this.IsServer)
            {
                var syncData = new CharacterStatusSyncData();
                // Only this one status goes into the payload, so observers update a single key and
                // keep the rest.
                syncData.syncValue.Add((int)modifier.statusType, status.GetValue());
                this.ClientRpcSyncData(syncData);
            }
        }

        public override void AddStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers)
        {
            // Each modifier sends its own broadcast, so n modifiers produce n RPCs.
            foreach (var modifier in modifiers)
            {
                this.AddStatusModifier(modifier);
            }
        }

        public override void RemoveStatusModifier(CharacterStatusModifier modifier)
        {
            if (!this.serverValues.TryGetValue(modifier.statusType, out var status))
            {
                return;
            }

            // Same flow as AddStatusModifier, with the re-resolved value broadcast afterward.
            status.RemoveModifier(modifier.value);

            if (this.IsServer)
            {
                var syncData = new CharacterStatusSyncData();
                syncData.syncValue.Add((int)modifier.statusType, status.GetValue());
                this.ClientRpcSyncData(syncData);
            }
        }

        public override void RemoveStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers)
        {
            // As with adding, one broadcast goes out per removed modifier.
            foreach (var modifier in modifiers)
            {
                this.RemoveStatusModifier(modifier);
            }
        }
    }
}
