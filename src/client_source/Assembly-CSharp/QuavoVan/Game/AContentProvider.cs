/*
 * Abstract per-scene lookup that turns string ids into the data objects for spells, characters,
 * equipment, projectiles, buffs, map props, VFX, power-ups and spell indicators; subclasses supply
 * the lookups, and the first instance to wake becomes the static Instance.
 */
using UnityEngine;

namespace QuavoVan
{
    public abstract class AContentProvider : MonoBehaviour
    {
        public static AContentProvider Instance { get; protected set; }
        
        public abstract IArenaSpellData GetSpellData(string id);

        public abstract IArenaCharacterData GetCharacterData(string id);

        public abstract IEquipmentData GetEquipmentData(string id);
        
        public abstract IProjectileData GetProjectileData(string id);
        
        public abstract IArenaBuffData GetBuffData(string id);
        
        public abstract IMapPropData GetMapPropData(string id);
        
        public abstract IArenaVfxData GetVfxData(string vfxId);
        
        public abstract IPowerUpEntityData GetPowerUpEntityData(string id);

        public abstract ISpellIndicatorData GetIndicatorData(string id);
        
        /// <summary>
        /// A second provider destroys its own GameObject, so only the first one to run Awake is
        /// reachable through Instance.
        /// </summary>
        protected virtual void Awake()
        {
            if ((Instance == null))
            {
                Instance =this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Instance is cleared only when it points here, so destroying a rejected duplicate leaves
        /// the live provider registered.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
