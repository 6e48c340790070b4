using System;
using System.Collections.Generic;
using FishNet.Component.Ownership;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using FishNet.Transporting;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    // This is the structure that is synced between 2 ends.
    public class CharacterStatSyncData
    {
        /// <summary>
        /// Keys are CharacterStatType values cast to int. Values are stat totals, not base values
        /// or modifiers.
        /// </summary>
        public Dictionary<int, float> syncValue;

        public CharacterStatSyncData()
        {
            syncValue = new Dictionary<int, float>();
        }
    }

    /// <summary>
    /// The server keeps full stats with their modifiers. Clients keep only the totals pushed to
    /// them by RPC.
    /// </summary>
    public class CharacterStatsController : ACharacterStatController
    {
        #region Members

        // Acts like a little database in server side
        private Dictionary<CharacterStatType, CharacterStat> serverValues = new Dictionary<CharacterStatType, CharacterStat>();
        
        // Acts like a little database in client side
        private Dictionary<CharacterStatType, float> clientValues = new Dictionary<CharacterStatType, float>();

        #endregion // Members

        #region Methods

        /// <summary>
        /// On start each client asks once for a full snapshot. Later changes arrive one stat at a
        /// time through ClientRpcSyncValues.
        /// </summary>
        public override void OnStartClient()
        {
            base.OnStartClient();
            
            // This is where we want a drop players into synced data state
            // Client requests a sync data request from server, in a form of executing 1 to 1 RPC 
            ServerRequestSyncData(base.LocalConnection);
        }

        [ServerRpc(RequireOwnership = false)] // Since this component is owned by server, we have to disable this protection, to allow client sent request.
        private void ServerRequestSyncData(NetworkConnection connection)
        {
            ServerSyncData(connection);
        }

        private void ServerSyncData(NetworkConnection connection)
        {
            // Server rpc send a command to inspected client, which is the connection here
            // This command should contain out sync data
            TargetRpcSyncData(connection, CreateStatSyncData());
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, CharacterStatSyncData syncData) => DoSyncData(syncData);
        
        /// <summary>
        /// Each entry overwrites or adds, so a repeated snapshot or a single-stat update just
        /// replaces the stored total.
        /// </summary>
        private void DoSyncData(CharacterStatSyncData syncData)
        {
            foreach (var syncValue in syncData.syncValue)
            {
                // Check existed key in client table
                // Because player may request a resync in case they lost connection and reconnected
                if(clientValues.ContainsKey((CharacterStatType)syncValue.Key))
                {
                    // Then set the new value
                    clientValues[((CharacterStatType)syncValue.Key)] = syncValue.Value;
                }
                else
                {
                    // Otherwise add a fresh value
                    clientValues.Add((CharacterStatType)syncValue.Key, syncValue.Value);
                }
                
                Debug.Log($"sync stats: {(CharacterStatType)syncValue.Key} {clientValues[((CharacterStatType)syncValue.Key)]}");
            }
        }
        
        // This is where starts creating a "sync data" in a way of a dictionary, key-value pair as we all know
        private CharacterStatSyncData CreateStatSyncData()
        {
            // Create empty object
            var data = new CharacterStatSyncData();
            
            // Go through character stat type enum
            foreach (CharacterStatType statType in Enum.GetValues(typeof(CharacterStatType)))
            {
                // Populate the data
                data.syncValue.Add((int)statType, GetStatTotal(statType));
            }
            
            // Populate, in mind how bandwidth will increase based on how many data we add to this struct
            return data;
        }

        /// <summary>
        /// Replaces the whole server table, so modifiers added before a repeat call are dropped.
        /// </summary>
        public override void Initialize(ICharacterBaseStatData statData)
        {
            this.serverValues = new Dictionary<CharacterStatType, CharacterStat>()
            {
                {CharacterStatType.HP,              new CharacterStat(statData.HP,              Const.CharacterStatConst.HP_MIN,              Const.CharacterStatConst.HP_MAX,              StatCalculatingType.Normal)},
                {CharacterStatType.ATK,             new CharacterStat(statData.ATK,             Const.CharacterStatConst.ATK_MIN,             Const.CharacterStatConst.ATK_MAX,             StatCalculatingType.Normal)},
                {CharacterStatType.DEF,             new CharacterStat(statData.DEF,             Const.CharacterStatConst.DEF_MIN,             Const.CharacterStatConst.DEF_MAX,             StatCalculatingType.Normal)},
                {CharacterStatType.EvadeRate,       new CharacterStat(statData.EvadeRate,       Const.CharacterStatConst.EVADE_RATE_MIN,      Const.CharacterStatConst.EVADE_RATE_MAX,      StatCalculatingType.Rate)},
                {CharacterStatType.CritRate,        new CharacterStat(statData.CritRate,        Const.CharacterStatConst.CRIT_RATE_MIN,       Const.CharacterStatConst.CRIT_RATE_MAX,       StatCalculatingType.Rate)},
                {CharacterStatType.CritDmgRate,     new CharacterStat(statData.CritDmgRate,     Const.CharacterStatConst.CRIT_DAMAGE_RATE_MIN, Const.CharacterStatConst.CRIT_DAMAGE_RATE_MAX, StatCalculatingType.Rate)},
                {CharacterStatType.MoveSpeed,       new CharacterStat(statData.MoveSpeed,       Const.CharacterStatConst.MOVE_SPEED_MIN,      Const.CharacterStatConst.MOVE_SPEED_MAX,      StatCalculatingType.Normal)},
                {CharacterStatType.AtkSpeed,        new CharacterStat(statData.AttackSpeed,     Const.CharacterStatConst.ATTACK_SPEED_MIN,    Const.CharacterStatConst.ATTACK_SPEED_MAX,    StatCalculatingType.Rate)},
                {CharacterStatType.HpRegen,         new CharacterStat(statData.HpRegen,         Const.CharacterStatConst.HP_GEN_MIN,          Const.CharacterStatConst.HP_GEN_MAX,          StatCalculatingType.Normal)},
                {CharacterStatType.Reload_Speed,    new CharacterStat(statData.ReloadSpeed,     Const.CharacterStatConst.RELOAD_SPEED_MIN,    Const.CharacterStatConst.RELOAD_SPEED_MAX,    StatCalculatingType.TimeReduce)},
                {CharacterStatType.SkillCdRate,     new CharacterStat(statData.HeroSkillCdRate, Const.CharacterStatConst.HERO_CD_RATE_MIN,    Const.CharacterStatConst.HERO_CD_RATE_MAX,    StatCalculatingType.TimeReduce)},
                {CharacterStatType.MaxHpPercentRegen,   new CharacterStat(statData.MaxHpPercentRegen,   Const.CharacterStatConst.PERCENT_HP_GEN_MIN, Const.CharacterStatConst.PERCENT_HP_GEN_MAX, StatCalculatingType.Normal)},
                {CharacterStatType.LifeSteal,           new CharacterStat(statData.LifeSteal,           Const.CharacterStatConst.LIFE_STEAL_MIN,     Const.CharacterStatConst.LIFE_STEAL_MAX,     StatCalculatingType.Rate)},
                {CharacterStatType.HealingModify,       new CharacterStat(statData.HealingModify,       Const.CharacterStatConst.HEALING_MODIFY_MIN, Const.CharacterStatConst.HEALING_MODIFY_MAX, StatCalculatingType.Rate)},
                {CharacterStatType.TurnSpeed,           new CharacterStat(statData.TurnSpeed,           Const.CharacterStatConst.TURN_SPEED_MIN,     Const.CharacterStatConst.TURN_SPEED_MAX,     StatCalculatingType.Normal)},
            };
        }

        /// <summary>
        /// Stat types with no server entry are ignored, and no event or sync fires for them. Only
        /// the server sends the result.
        /// </summary>
        public override void AddStatModifier(CharacterStatModifier modifier)
        {
            // Server modify the value, which means a "write" access to database
            if (!serverValues.TryGetValue(modifier.stat, out var stat)) return;
            
            // Apply the modifier
            stat.AddModifier(modifier.baseValue, modifier.flatBonus, modifier.percentBonus);
            
            if (modifier.stat != CharacterStatType.Undefined)
            {
                RaiseOnStatsChanged();
            }
            
            // Sync to all clients
            if (IsServer)
            {
                // Create an temporary data with only one tick modified
                var data = new CharacterStatSyncData();
                // Clients get the new total rather than the modifier, so getting the same update
                // twice gives the same value.
                data.syncValue.Add((int)modifier.stat, stat.GetTotal());
                
                // Sync them all with rpc
                ClientRpcSyncValues(data);
            }
        }
        
        [ObserversRpc] // So all clients gonna run this function, as being instructed by server. Read more documents from FishNet about Rpc and their patterns.
        private void ClientRpcSyncValues(CharacterStatSyncData syncData) => DoSyncData(syncData);
        
        /// <summary>
        /// Every modifier sends its own RPC, so applying 5 modifiers sends 5 one-entry messages.
        /// </summary>
        public override void AddStatModifiers(IEnumerable<CharacterStatModifier> modifiers)
        {
            foreach (var modifier in modifiers)
            {
                AddStatModifier(modifier);
            }
        }

        public override void RemoveStatModifier(CharacterStatModifier modifier)
        {
            if (!serverValues.TryGetValue(modifier.stat, out var stat)) return;
            stat.RemoveModifier(modifier.baseValue, modifier.flatBonus, modifier.percentBonus);
            
            if (modifier.stat != CharacterStatType.Undefined)
            {
                RaiseOnStatsChanged();
            }
            
            // Please note this part is mostly identical to the last function, I just wish to preserve readability. Performance doesn't matter in this case.
            // Sync to all clients
            if (IsServer)
            {
                // Create an temporary data with only one tick modified
                var data = new CharacterStatSyncData();
                data.syncValue.Add((int)modifier.stat, stat.GetTotal());
                
                // Sync them all with rpc
                ClientRpcSyncValues(data);
            }
        }

        public override void RemoveStatModifiers(IEnumerable<CharacterStatModifier> modifiers)
        {
            foreach (var modifier in modifiers)
            {
                RemoveStatModifier(modifier);
            }
        }

        /// <summary>
        /// Undefined gives 0 on both sides. A client returns 0 for stats it has not been sent yet,
        /// for example before its snapshot arrives.
        /// </summary>
        public override float GetStatTotal(CharacterStatType type)
        {
            if (type == CharacterStatType.Undefined) return 0;
            
            // This one is trivial butFYE, for server client it's okay to read database.
            if (IsServer)
            {
                // Every stat type read here other than Undefined needs an entry from Initialize,
                // or the dictionary indexer throws. CreateStatSyncData reads every enum value.
                return serverValues[type].GetTotal();
            }
            
            // read value from client
            return clientValues.TryGetValue(type, out var value) ? value : 0;
        }

        public override float GetStatBaseValue(CharacterStatType type)
        {
            if (type == CharacterStatType.Undefined) return 0;
            
            // Base values are never sent to clients, so clients always read 0.
            return IsServer ? serverValues[type].BaseValue : 0;
        }
        #endregion // Methods
    }
}
