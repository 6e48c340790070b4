/*
 * Declares the contracts for the arena's gameplay objects: player commands routed by an int player
 * id, AI navigation toggling, damage, heal and death handling, buffs with their data and effects,
 * and the playable character with its authoring data. IArenaBuffData lists effect creators whose
 * CreateEffect yields IArenaBuffEffect objects. Each of those objects receives OnTrigger with a
 * BuffMoment and the buff being processed. IArenaCharacter merges the attackable, combat,
 * buffable, graphic and updatable contracts into one type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace QuavoVan
{
    /// <summary>
    /// Receives input commands keyed by player id. The payload structs are the same ones the
    /// network readers decode.
    /// </summary>
    public interface ArenaPlayerDelegate
    {
        void CommandCharacterMove(int playerId, MoveInputData moveInputData);
        void CommandCharacterAttack(int playerId, AttackInputData attackInputData);
        void CommandCharacterCastSpell(int playerId, CastSpellInputData castSpellInputData);
    }

    public interface IAISupporter
    {
        void ActiveNavAgent();
        void DisableNavAgent();
    }

    /// <summary>
    /// Contract for anything that can be damaged, healed or killed. ReduceDamage and AmplifyHeal
    /// take a raw amount and return an adjusted float. Can-checks and EvadeHit are separate calls
    /// from TakeDamage, TakeHeal and Die.
    /// </summary>
    public interface IArenaAttackableEntity
    {
        event EntityDieAction onUnitDie;
        event ArenaEntityTakeDamageAction onUnitTakeDamage;
        /// <summary>
        /// The heal event reuses the damage delegate type, so handlers receive the heal amount in
        /// its float parameter.
        /// </summary>
        event ArenaEntityTakeDamageAction onUnitTakeHeal;
        bool IsDead();
        /// <summary>
        /// Task-returning form of IsDead for callers that await the answer.
        /// </summary>
        Task<bool> IsDeadAsync();
        bool CanTakeDamage();
        bool CanTakeHeal();
        float ReduceDamage(float inputDamage);
        float AmplifyHeal(float inputHeal);
        void TakeDamage(IArenaEntity from, float damage);
        void TakeHeal(IArenaEntity from, float heal);
        bool CanDie();
        bool EvadeHit();
        void Die(IArenaEntity suspect);
        float GetMaxHp();
        float GetCurrentHp();
        float GetAttackDamage();
    }

    /// <summary>
    /// A live buff instance. IUpdatable lets it advance over time. Duration, tick time and stack
    /// count are ints.
    /// </summary>
    public interface IArenaBuff : IUpdatable
    {
        event BuffAction onBuffEnd;
        event BuffAction onBuffActive;
        event BuffAction onBuffStack;
        IArenaEntity Source { get; }
        IArenaEntity Target { get; }
        object AdditionalTakeBuffData { get; }
        IArenaBuffData BuffData { get; }
        IEnumerable<IArenaBuffEffect> BuffEffects { get; }
        int InitDuration { get; }
        int CurrentDuration { get; }
        int CurrentTickTime { get; }
        int StackCount { get; }
        bool IsActivated { get; }
        bool IsEnd { get; }
        /// <summary>
        /// LoadBuffData supplies the configuration and SetSource and SetTarget supply the entities.
        /// Active starts the buff, and it takes an optional extra data object that reset and
        /// stacking also accept.
        /// </summary>
        void LoadBuffData(IArenaBuffData buffData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas);
        void Active(object additionalTakeBuffData = null);
        void SetTarget(IArenaEntity target);
        void SetSource(IArenaEntity source);
        void Trigger(BuffMoment buffMoment);
        void ResetBuff(object additionalTakeBuffData = null);
        void ResetDuration();
        void AddStack(object additionalTakeBuffData = null);
        void End();
        void Remove();
    }

    /// <summary>
    /// Static configuration shared by buff instances. StackType, MaxStackCount and
    /// UnlimitedStackCount describe how repeated application behaves, and Duration and Tick are
    /// ints.
    /// </summary>
    public interface IArenaBuffData
    {
        string ID { get; }
        string Name { get; }
        string IconPath { get; }
        string Description { get; }
        BuffType Type { get; }
        int Duration { get; }
        int Tick { get; }
        BuffStackLogic StackType { get; }
        int MaxStackCount { get; }
        bool UnlimitedStackCount { get; }
        string BuffControllerName { get; }
        IEnumerable<IArenaBuffEffectCreator> EffectCreator { get; }
        IEnumerable<KeyValuePairData> AdditionalData { get; }
    }

    /// <summary>
    /// A single effect can branch on the moment it is given, so one type can act differently on
    /// add, tick, stack or end.
    /// </summary>
    public interface IArenaBuffEffect
    {
        void OnTrigger(BuffMoment moment, IArenaBuff buff);
    }

    public interface IArenaBuffEffectCreator
    {
        IArenaBuffEffect CreateEffect();
    }

    /// <summary>
    /// Full character contract. Beyond the inherited interfaces it adds stats, statuses,
    /// attributes, and single and batch forms for adding and removing stat and status modifiers.
    /// </summary>
    public interface IArenaCharacter : IArenaGameUnit, IArenaEntity, IEntityGraphic, IUpdatable, IArenaAttackableEntity, IArenaCombatEntity, IBuffableEntity
    {
        int SelectedSkinId { get; }
        AttackType AttackType { get; }
        CharacterType CharacterType { get; }
        CharacterClass CharacterClass { get; }
        ICharacterStats Stats { get; }
        ICharacterStatuses Statuses { get; }
        ICharacterAttributes Attributes { get; }
        IArenaCharacterData CharacterData { get; }
        void SetAttackType(AttackType attackType);
        void SetCharacterType(CharacterType characterType);
        void SetCharacterClass(CharacterClass characterClass);
        void InitializeCharacter(IArenaCharacterData characterData, int skinId);
        void LoadCharacterData(IArenaCharacterData characterData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalData);
        void SetBaseStats(ICharacterBaseStatData baseStatData);
        void Move(Vector3 direction);
        void Rotate(Quaternion rotation);
        void AddStatModifier(CharacterStatModifier modifier);
        void RemoveStatModifier(CharacterStatModifier modifier);
        void AddStatModifiers(IEnumerable<CharacterStatModifier> modifiers);
        void RemoveStatModifiers(IEnumerable<CharacterStatModifier> modifiers);
        void AddStatusModifier(CharacterStatusModifier modifier);
        void RemoveStatusModifier(CharacterStatusModifier modifier);
        void AddStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
        void RemoveStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
        float GetSightRange();
        float GetBushSightRange();
    }

    /// <summary>
    /// Authoring data for a character. Spells are referenced by string id: one normal attack plus
    /// sequences of active and passive spell ids.
    /// </summary>
    public interface IArenaCharacterData : IArenaEntityData
    {
        string ID { get; }
        AttackType AttackType { get; }
        CharacterType CharacterType { get; }
        CharacterClass CharacterClass { get; }
        float SightRange { get; }
        float BushSightRange { get; }
        string NormalAttackSpellID { get; }
        IEnumerable<string> ActiveSpellIDs { get; }
        IEnumerable<string> PassiveSpellIDs { get; }
        ICharacterBaseStatData BaseStats { get; }
    }
}
