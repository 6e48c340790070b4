/*
 * Sync data for a dynamic prop that adds the prop definition id, skin id and team to the base
 * entity sync fields.
 */
using UnityEngine;
using CombatSystem.Core;
using FishNet.Serializing;
using Cysharp.Threading.Tasks;

namespace QuavoVan.CoreGameplay
{

    public class BaseDynamicPropSyncData : BaseArenaEntitySyncData
    {
        public string propDataId;
        public int skinId;
        public ArenaTeam team;
    }
}
