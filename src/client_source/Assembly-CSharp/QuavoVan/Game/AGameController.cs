/*
 * Abstract networked game controller that the room drives: it runs one game from IGameData to an
 * IGameResult, is told when players join and leave, and builds spells, characters, equipment,
 * projectiles, buffs, map props, VFX and spell indicators from a controller name. It also finds
 * and filters the arena entities it manages. Like the content provider, it keeps a single static
 * Instance that is set in Awake. Subclasses hook their events through RegisterListeners and
 * RemoveListeners, which Awake and OnDestroy call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public abstract class AGameController : NetworkBehaviour
    {
        public static AGameController Instance { get; protected set; }

        public ArenaNetworkPlayer LocalPlayer { get; protected set; }
        
        /// <summary>
        /// The room's game loop awaits this task, and the result's GameReturn becomes the process
        /// exit code.
        /// </summary>
        public abstract Task<IGameResult> StartGame(IGameData gameData);

        public abstract void ForceStop();
        
        public abstract int GetCurrentState();
        
        public abstract void OnPlayerJoin(ArenaNetworkPlayer player);
        
        public abstract void OnPlayerLeft(ArenaNetworkPlayer player);
        
        public abstract void AddEntityToManager(IArenaEntity arenaEntity);

        public abstract IArenaSpell CreateSpell(string spellController);
        
        public abstract IArenaCharacter CreateCharacter(string characterController, Vector3 position, Quaternion rotation);
        
        public abstract IEquipment CreateEquipment(string equipmentController, Vector3 position, Quaternion rotation);
        
        public abstract IArenaProjectile CreateProjectile(string projectileController, Vector3 position, Quaternion rotation);

        public abstract IArenaBuff CreateBuff(string buffController);
        
        public abstract IDynamicMapProp CreateMapProp(string propController, Vector3 position, Quaternion rotation);
        
        public abstract IArenaVfxHandler CreateVfx(string vfxController, bool useNetwork, Vector3 position, Quaternion rotation);

        public abstract IArenaEntity FindNearestEntity(Vector3 position, Predicate<IArenaEntity> predicate);

        public abstract IEnumerable<IArenaEntity> FilterEntity(Predicate<IArenaEntity> predicate);

        public abstract ISpellIndicator CreateSpellIndicator(string indicatorPath);
        
        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }

            RemoveListeners();
        }

        /// <summary>
        /// A duplicate destroys its GameObject but still runs RegisterListeners. Its OnDestroy then
        /// runs RemoveListeners and leaves Instance pointing at the first controller.
        /// </summary>
        public override void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }

            RegisterListeners();
        }

        protected virtual void RegisterListeners()
        {
        }
        
        protected virtual void RemoveListeners()
        {
        }
    }
}
