/*
 * Defines the arena's enumerations for targeting, teams, attacks, buffs, bush visibility,
 * character kinds, stats, statuses, colliders, entity tags and equipment. Every member has an
 * explicit number. Several of these types are decoded from the network as a raw Int32 and cast, so
 * those numbers act as part of the wire format shared by every peer.
 */
using System;

namespace QuavoVan
{
    /// <summary>
    /// Bit flags: Self, Ally and Enemy each take one bit so they can be combined with OR. All is 7,
    /// which is 1 | 2 | 4, and None is 0.
    /// </summary>
    [Flags]
    public enum ArenaTargetFilter : byte
    {
        None = 0,
        Self = 1,
        Ally = 2,
        Enemy = 4,
        All = 7
    }

    /// <summary>
    /// The readers in GeneratedReaders___Internal decode this from an Int32 cast, so renumbering a
    /// member changes what peers read for the same bytes.
    /// </summary>
    public enum ArenaTeam
    {
        Undefined = 0,
        Free = 1,
        Neutral = 2,
        TeamA = 3,
        TeamB = 4
    }

    public enum AttackType
    {
        None = 0,
        Range = 1,
        Melee = 2
    }

    /// <summary>
    /// Passed to IArenaBuff.Trigger and IArenaBuffEffect.OnTrigger to say which point in a buff's
    /// life is being handled.
    /// </summary>
    public enum BuffMoment
    {
        Undefined = 0,
        OnAdd = 1,
        OnEnd = 2,
        OnTick = 3,
        OnStack = 4,
        OnTrigger = 5,
        OnRefresh = 6,
        Reset = 7
    }

    public enum BuffStackLogic
    {
        Stack = 0,
        Reset = 1,
        Independence = 2
    }

    public enum BuffType
    {
        Undefined = 0,
        Positive = 1,
        Negative = 2
    }

    public enum BushVisualType
    {
        None = 0,
        Semi = 1,
        Full = 2
    }

    public enum CharacterClass
    {
        Undefined = 0,
        Ranger = 1,
        Support = 2,
        Tanker = 3,
        Assassin = 4,
        Fighter = 5
    }

    /// <summary>
    /// CharacterStatModifier.stat holds one of these members to say which stat a modifier targets.
    /// </summary>
    public enum CharacterStatType
    {
        Undefined = 0,
        HP = 1,
        ATK = 2,
        DEF = 3,
        EvadeRate = 4,
        CritRate = 5,
        CritDmgRate = 6,
        MoveSpeed = 7,
        AtkSpeed = 8,
        HpRegen = 9,
        Reload_Speed = 10,
        SkillCdRate = 11,
        MaxHpPercentRegen = 12,
        LifeSteal = 13,
        HealingModify = 14,
        TurnSpeed = 15
    }

    public enum CharacterStatusLogic : byte
    {
        Undefined = 0,
        And = 1,
        Or = 2
    }

    public enum CharacterStatusType
    {
        Undefined = 0,
        Died = 1,
        Stun = 2,
        CanBeStun = 3,
        Knockback = 4,
        CanBeKnockBack = 5,
        CanTakeDamage = 6,
        LockMovement = 7,
        LockRotation = 8,
        CanTakeHeal = 9,
        CanBeTargeted = 10,
        CanCastSpell = 11,
        CanTakeBuff = 12
    }

    public enum CharacterType
    {
        Undefined = 0,
        Champion = 1,
        NormalMonster = 2,
        EliteMonster = 3,
        BossMonster = 4
    }

    public enum ColliderType
    {
        Undefined = 0,
        Sphere = 1,
        Box = 2,
        Capsule = 3
    }

    /// <summary>
    /// Also read from an Int32 cast in the entity sync readers, so member numbers are part of the
    /// synced entity data.
    /// </summary>
    public enum EntityTag
    {
        Undefined = 0,
        Unit = 1,
        Projectile = 2,
        HardProp = 3,
        SoftProp = 4
    }

    public enum EquipmentSize
    {
        Undefined = 0,
        S = 1,
        M = 2,
        L = 3
    }

    /// <summary>
    /// Numbers are fixed by hand, so adding a member does not shift the values of the existing
    /// ones.
    /// </summary>
    public enum EquipmentType
    {
        Undefined = 0,
        Weapon = 1,
        Glove = 3,
        Armor = 4,
        Boots = 5,
        Necklace = 6,
        Packback = 7,
        Hat = 8,
        Pet = 9
    }
}
