/*
 * Read-only definition of a spell. It covers identity and icon, cast range, the spell controller,
 * virtual controller and indicator references, and damage as a flat amount plus a scale. It also
 * holds a target filter, integer timings for cast, trigger frame, cooldown and channeling,
 * separate move and rotate permissions for the casting and channeling phases, animation names and
 * extra key-value data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public interface IArenaSpellData 
    {
        string ID { get; }
        string Name { get; }
        string Description { get; }
        string IconPath { get; }
        float CastRange { get; }
        string SpellControllerName { get; }
        string VirtualControllerPath { get; }
        string IndicatorId { get; }
        bool AbleToCancelWhileExecuting { get; }
        float FlatDamage { get; }
        float DamageScale { get; }
        ArenaTargetFilter TargetFilter { get; }
        /// <summary>
        /// Timings from here to RequireChannelDuration are ints, while CastRange and the damage
        /// values are floats.
        /// </summary>
        int CastDuration { get; }
        int CastTriggerFrame { get; }
        int Cooldown { get; }
        int ChannelDuration { get; }
        int RequireChannelDuration { get; }
        bool CanMoveOnCasting { get; }
        bool CanRotateOnCasting { get; }
        bool CanMoveOnChannelling { get; }
        bool CanRotateOnChanneling { get; }
        string CastAnimation { get; }
        string FinishCastAnimation { get; }
        string ChannelAnimation { get; }
        string FinishChannelAnimation { get; }
        IEnumerable<KeyValuePairData> AdditionalData { get; }
    }
}
