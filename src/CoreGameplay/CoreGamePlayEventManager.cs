/*
 * Holds the one static event dispatcher for core gameplay, keyed by CoreGameplayEventID. It also
 * defines the payload classes posted with those events: deaths, power-up creation, buffs, damage,
 * heals, VFX requests, floating world text and projectile sync data. The payloads are plain field
 * holders filled by their constructors; this code adds no checks or logic to them.
 */
using System;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CoreGamePlayEventManager
    {
        /// <summary>
        /// This static readonly instance is shared by every caller in the process. For example,
        /// LevelHealingPointProp posts EntityTakeHeal and ShowGameVfx events through it.
        /// </summary>
        public static readonly EventDispatcherT<CoreGameplayEventID> coreGameplayEventDispatcher = new EventDispatcherT<CoreGameplayEventID>();
    }

    public class CharacterDieData
    {
        public IArenaEntity suspect;
        public IArenaEntity victim;

        public CharacterDieData(IArenaEntity suspect, IArenaEntity victim)
        {
            this.suspect = suspect;
            this.victim = victim;
        }
    }

    public class CreatePowerUpEventData
    {
        public string powerUpId;
        public Vector3 position;

        public CreatePowerUpEventData(string powerUpId, Vector3 position)
        {
            this.powerUpId = powerUpId;
            this.position = position;
        }
    }

    public class TakeBuffData
    {
        public IArenaEntity from;
        public IArenaEntity target;
        public string buffId;
        /// <summary>
        /// This optional extra payload defaults to null. Its type is object, so any reader must
        /// cast it to the type the buff expects.
        /// </summary>
        public object additionalTakeBuffData;

        public TakeBuffData(IArenaEntity from, IArenaEntity target, string buffId, object additionalTakeBuffData = null)
        {
            this.from = from;
            this.target = target;
            this.buffId = buffId;
            this.additionalTakeBuffData = additionalTakeBuffData;
        }
    }

    public class TakeDamageData
    {
        public IArenaEntity from;
        public IArenaEntity target;
        public float damage;
        public bool isCrit;
        public bool isMissed;

        /// <summary>
        /// The constructor parameter isMiss is stored in the field isMissed. Crit and miss both
        /// default to false, so a call with only a damage value is a plain hit.
        /// </summary>
        public TakeDamageData(IArenaEntity from, IArenaEntity target, float damage, bool isCrit = false, bool isMiss = false)
        {
            this.from = from;
            this.target = target;
            this.damage = damage;
            this.isCrit = isCrit;
            this.isMissed = isMiss;
        }
    }

    public class TakeHealData
    {
        public IArenaEntity from;
        public IArenaEntity target;
        public float healAmount;

        public TakeHealData(IArenaEntity from, IArenaEntity target, float healAmount)
        {
            this.from = from;
            this.target = target;
            this.healAmount = healAmount;
        }
    }

    public class ShowVfxData
    {
        public string vfxId;
        public Vector3 position;
        public Quaternion rotation;
        public ArenaEntity attachTarget;
        /// <summary>
        /// NonSerialized keeps Unity serialization from trying to store the callback delegate. The
        /// other fields of this class are not marked.
        /// </summary>
        [NonSerialized] public Action<IArenaVfxHandler> createdVfxHandler;

        /// <summary>
        /// The parameterless constructor leaves every field at its default: a null id, a zero
        /// position, an all-zero quaternion rather than identity, and no attach target.
        /// </summary>
        public ShowVfxData()
        {
        }
        
        /// <summary>
        /// attachTarget and the callback are optional. LevelHealingPointProp passes null for the
        /// target and leaves out the callback.
        /// </summary>
        public ShowVfxData(string vfxId, Vector3 position, Quaternion rotation, ArenaEntity attachTarget = null, Action<IArenaVfxHandler> createdVfxHandler = null)
        {
            this.vfxId = vfxId;
            this.position = position;
            this.rotation = rotation;
            this.attachTarget = attachTarget;
            this.createdVfxHandler = createdVfxHandler;
        }
    }

    public class WorldEventTextData
    {
        public Vector3 position;
        public string text;

        public WorldEventTextData(Vector3 position, string text)
        {
            this.position = position;
            this.text = text;
        }
    }

    /// <summary>
    /// Adds crit and miss flags to the base position and text so damage numbers can be told apart
    /// from plain world text.
    /// </summary>
    public class WorldEventDamageTextData : WorldEventTextData
    {
        public bool isCrit;
        public bool isMissed;

        public WorldEventDamageTextData(Vector3 position, string text, bool isCrit, bool isMissed) : base(position, text)
        {
            this.isCrit = isCrit;
            this.isMissed = isMissed;
        }
    }

    /// <summary>
    /// Adds a projectile data id and a source entity to the common entity sync fields.
    /// </summary>
    public class ProjectileSyncData : BaseArenaEntitySyncData
    {
        public string projectileDataId;
        public ArenaEntity source;
    }
}
