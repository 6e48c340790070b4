/*
 * Stores the settings shared by the spell data classes below and exposes them read-only through
 * IArenaSpellData; the skill and normal attack classes derive from it and add their own fields.
 * Each getter returns its backing field with no clamping or validation. Zero, negative or empty
 * values entered in the Inspector therefore reach callers unchanged. Controller, indicator and
 * animation entries are plain strings that nothing here resolves.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableBaseSpellData", menuName = "Arena/CoreGameplay/Config/Spell/_ScriptableBaseSpellData", order = 10)]
    public class ScriptableBaseSpellData : ScriptableObject, IArenaSpellData
    {
        [SerializeField] string spellName;
        [SerializeField] string description;
        [SerializeField] string iconPath;
        [SerializeField] float castRange;
        [SerializeField] ArenaTargetFilter targetFilter;

        [Space]
        [SerializeField] bool ableToCancelWhileExecuting;

        [Space]
        [SerializeField] string spellControllerName;
        [SerializeField] string virtualControllerPath;
        /// <summary>
        /// indicatorId is a string key; nothing in this class checks it against any indicator
        /// asset's ID.
        /// </summary>
        [SerializeField] string indicatorId;

        [Space]
        [SerializeField] int cooldown;

        /// <summary>
        /// Timing values are plain ints; this class does not check castTriggerFrame against
        /// castDuration, so a trigger frame beyond the duration is stored as given.
        /// </summary>
        [Space]
        [SerializeField] int castDuration;
        [SerializeField] int castTriggerFrame;
        [SerializeField] int channelDuration;
        [SerializeField] int requireChannelDuration;

        /// <summary>
        /// FlatDamage and DamageScale are stored separately, and the code that reads them decides
        /// how they combine.
        /// </summary>
        [Space]
        [SerializeField] float flatDamage;
        [SerializeField] float damageScale;

        /// <summary>
        /// The names are spelled unevenly: CanMoveOnChannelling has two l's and
        /// CanRotateOnChanneling has one, so callers must use each name exactly as declared.
        /// </summary>
        [Space]
        [SerializeField] bool canMoveOnCasting;
        [SerializeField] bool canRotateOnCasting;
        [SerializeField] bool canMoveOnChannelling;
        [SerializeField] bool canRotateOnChanneling;

        [Space]
        [SerializeField] string castAnimation;
        [SerializeField] string finishCastAnimation;

        [SerializeField] string channelAnimation;
        [SerializeField] string finishChannelAnimation;

        [Space]
        [SerializeField] KeyValuePairData[] additionalData;

        /// <summary>
        /// ID is the asset's object name rather than a serialized field, so renaming the asset
        /// changes it.
        /// </summary>
        public string ID => name;
        public string Name => spellName;
        public string Description => description;
        public string IconPath => iconPath;

        public float CastRange => castRange;
        public ArenaTargetFilter TargetFilter => targetFilter;

        public int Cooldown => cooldown;

        public int CastDuration => castDuration;
        public int CastTriggerFrame => castTriggerFrame;
        public int ChannelDuration => channelDuration;
        public int RequireChannelDuration => requireChannelDuration;

        public bool CanMoveOnCasting => canMoveOnCasting;
        public bool CanRotateOnCasting => canRotateOnCasting;
        public bool CanMoveOnChannelling => canMoveOnChannelling;
        public bool CanRotateOnChanneling => canRotateOnChanneling;

        public System.Collections.Generic.IEnumerable<KeyValuePairData> AdditionalData => additionalData;
        public string SpellControllerName => spellControllerName;
        public string IndicatorId => indicatorId;

        public string VirtualControllerPath => virtualControllerPath;

        public string CastAnimation => castAnimation;
        public string FinishCastAnimation => finishCastAnimation;
        public string ChannelAnimation => channelAnimation;
        public string FinishChannelAnimation => finishChannelAnimation;

        public float FlatDamage => flatDamage;
        public float DamageScale => damageScale;

        public bool AbleToCancelWhileExecuting => ableToCancelWhileExecuting;
    }
}
