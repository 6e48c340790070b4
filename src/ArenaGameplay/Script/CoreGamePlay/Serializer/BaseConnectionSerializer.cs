/*
 * Fills FishNet's GenericReader<T>.Read slots once when Unity loads, then defines the reader
 * methods those slots point to. Each reader pulls fields from a FishNet Reader in a fixed order,
 * which has to match the order the sending side wrote them. Class-type sync data starts with a
 * boolean null marker and returns null when it is true. Enums are read as an Int32 and cast.
 * Networked objects are resolved with ReadNetworkBehaviour and cast to the expected component.
 * Collections go through ReadDictionary or ReadListAllocated. Composite readers call the smaller
 * readers for their nested fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using FishNet.Object;
using FishNet.Object.Helping;
using FishNet.Serializing;
using FishNet.Serializing.Generated;
using FishNet.Serializing.Helping;
using FishNet.Transporting;
using JetBrains.Annotations;
using UnityEngine;
using QuavoVan;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
namespace FishNet.Serializing.Generated
{
    /// <summary>
    /// Static holder with no instances. Its methods are reached through the
    /// GenericReader&lt;T&gt;.Read slots set in InitializeOnce, or by direct calls from one reader
    /// to another.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public static class GeneratedReaders___Internal
    {
        /// <summary>
        /// RuntimeInitializeOnLoadMethod makes Unity invoke this at load time, so the slots are
        /// filled without any other code calling it.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void InitializeOnce()
        {
            // Stat, status, game data, match player and server sync types use the hand-written
            // readers from the custom serializer classes instead of methods defined here.
            GenericReader<CharacterStat>.Read = new Func<Reader, CharacterStat>(CustomStatSerializer.ReadArenaUnitStat);
            GenericReader<CharacterStatus>.Read = new Func<Reader, CharacterStatus>(CustomStatusSerializer.ReadCharacterStatus);
            GenericReader<ArenaSoleGameData>.Read = new Func<Reader, ArenaSoleGameData>(CustomSerializerPvpGameData.ReadPvpGameData);
            GenericReader<MatchPlayerData>.Read = new Func<Reader, MatchPlayerData>(CustomSerializerPvpGameData.ReadArenaPvpUserJoinData);
            GenericReader<GameControllerSyncData>.Read = new Func<Reader, GameControllerSyncData>(CustomSerializerServerSyncData.ReadServerSyncData);


            // Each assignment wraps a static method in a Func<Reader, T>. Read holds a single
            // delegate per type, so assigning the same type twice would keep only the later one.
            GenericReader<TokenBroadcast>.Read = new Func<Reader, TokenBroadcast>(GeneratedReaders___Internal.CS_QuavoVan_TokenBroadcast___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast);
            GenericReader<ResponseBroadcast>.Read = new Func<Reader, ResponseBroadcast>(GeneratedReaders___Internal.CS_QuavoVan_ResponseBroadcast___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast);
            GenericReader<MoveInputData>.Read = new Func<Reader, MoveInputData>(GeneratedReaders___Internal.CS_QuavoVan_MoveInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast);
            GenericReader<AttackInputData>.Read = new Func<Reader, AttackInputData>(GeneratedReaders___Internal.CS_QuavoVan_AttackInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast);
            GenericReader<CastSpellInputData>.Read = new Func<Reader, CastSpellInputData>(GeneratedReaders___Internal.CS_QuavoVan_CastSpellInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast);
            GenericReader<ArenaNetworkPlayer>.Read = new Func<Reader, ArenaNetworkPlayer>(GeneratedReaders___Internal.CS_QuavoVan_ArenaNetworkPlayer___FishNet_002ESerializing_002EReader_00202);

            // Dictionary and list shapes need their own slots, because each closed generic such as
            // Dictionary<int, ArenaNetworkPlayer> is a separate GenericReader instantiation.
            GenericReader<Dictionary<int, ArenaNetworkPlayer>>.Read = new Func<Reader, Dictionary<int, ArenaNetworkPlayer>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002EArenaNetworkPlayer_003E___FishNet_002ESerializing_002EReader_00201);
            
            // Buff sync data reads its source and target through the ArenaEntity reader, which is
            // registered on the next line.
            GenericReader<DefaultBuffSyncData>.Read = new Func<Reader, DefaultBuffSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_DefaultBuffSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<ArenaEntity>.Read = new Func<Reader, ArenaEntity>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // The character, hero, power-up, prop and projectile readers below all end with the
            // same four base fields this type reads: id, tag, isActivated and name.
            GenericReader<BaseArenaEntitySyncData>.Read = new Func<Reader, BaseArenaEntitySyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_BaseArenaEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<EntityTag>.Read = new Func<Reader, EntityTag>(GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);


            // Character data depends on the ArenaTeam, AArenaSpell and spell dictionary readers
            // registered around it.
            GenericReader<CharacterSyncData>.Read = new Func<Reader, CharacterSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_CharacterSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<ArenaTeam>.Read = new Func<Reader, ArenaTeam>(GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan);
            GenericReader<AArenaSpell>.Read = new Func<Reader, AArenaSpell>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);


            GenericReader<Dictionary<int, AArenaSpell>>.Read = new Func<Reader, Dictionary<int, AArenaSpell>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EAArenaSpell_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            
            GenericReader<AttackType>.Read = new Func<Reader, AttackType>(GeneratedReaders___Internal.CS_QuavoVan_AttackType___FishNet_002ESerializing_002EReader_0020QuavoVan);
            GenericReader<CharacterType>.Read = new Func<Reader, CharacterType>(GeneratedReaders___Internal.CS_QuavoVan_CharacterType___FishNet_002ESerializing_002EReader_0020QuavoVan);
            GenericReader<CharacterClass>.Read = new Func<Reader, CharacterClass>(GeneratedReaders___Internal.CS_QuavoVan_CharacterClass___FishNet_002ESerializing_002EReader_0020QuavoVan);

            // Hero data carries the character layout with one extra leading field.
            GenericReader<HeroSyncData>.Read = new Func<Reader, HeroSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_HeroSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // The dead zone reader has its own layout without the base entity fields, while the
            // power-up reader has them.
            GenericReader<DeadZoneEntitySyncData>.Read = new Func<Reader, DeadZoneEntitySyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_DeadZoneEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<PowerUpEntitySyncData>.Read = new Func<Reader, PowerUpEntitySyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_PowerUpEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);


            // Bush vision embeds a List<int>, so the list shape gets its own slot next to it.
            GenericReader<BushVisionSyncData>.Read = new Func<Reader, BushVisionSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_BushVisionSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<List<int>>.Read = new Func<Reader, List<int>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EList_00601_003CSystem_002EInt32_003E___FishNet_002ESerializing_002EReader_00201);



            // Attribute, stat and status sync data, with the int-to-float and int-to-bool
            // dictionaries that the stat and status readers use.
            GenericReader<AttributeSyncBaseData>.Read = new Func<Reader, AttributeSyncBaseData>(GeneratedReaders___Internal.CS_QuavoVan_AttributeSyncBaseData___FishNet_002ESerializing_002EReader_0020QuavoVan);
            GenericReader<CharacterStatSyncData>.Read = new Func<Reader, CharacterStatSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_CharacterStatSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<Dictionary<int, float>>.Read = new Func<Reader, Dictionary<int, float>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002ESingle_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<CharacterStatusSyncData>.Read = new Func<Reader, CharacterStatusSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_CharacterStatusSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            
            GenericReader<Dictionary<int, bool>>.Read = new Func<Reader, Dictionary<int, bool>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002EBoolean_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);



            // VFX payload carrying an optional entity to attach to.
            GenericReader<ShowVfxData>.Read = new Func<Reader, ShowVfxData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ShowVfxData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // The base prop and both level prop types share a trailing block of prop and entity
            // fields.
            GenericReader<BaseDynamicPropSyncData>.Read = new Func<Reader, BaseDynamicPropSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_BaseDynamicPropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<LevelCratePropSyncData>.Read = new Func<Reader, LevelCratePropSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_LevelCratePropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<LevelHealingPointPropSyncData>.Read = new Func<Reader, LevelHealingPointPropSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_LevelHealingPointPropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // Projectile data references its source entity.
            GenericReader<ProjectileSyncData>.Read = new Func<Reader, ProjectileSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ProjectileSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // Spell sync data plus the ArenaCharacter and RangeAttackSpell behaviour readers.
            GenericReader<BaseArenaSpellSyncData>.Read = new Func<Reader, BaseArenaSpellSyncData>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_BaseArenaSpellSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<ArenaCharacter>.Read = new Func<Reader, ArenaCharacter>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaCharacter___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
            GenericReader<RangeAttackSpell>.Read = new Func<Reader, RangeAttackSpell>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_RangeAttackSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);

            // Dictionaries keyed by int with character or int values.
            GenericReader<Dictionary<int, ArenaCharacter>>.Read = new Func<Reader, Dictionary<int, ArenaCharacter>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EArenaCharacter_003E___FishNet_002ESerializing_002EReader_00201);
            GenericReader<Dictionary<int, int>>.Read = new Func<Reader, Dictionary<int, int>>(GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002EInt32_003E___FishNet_002ESerializing_002EReader_00201);

            // ArenaHero is resolved the same way as the other network behaviours.
            GenericReader<ArenaHero>.Read = new Func<Reader, ArenaHero>(GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaHero___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay);
        }


        /// <summary>
        /// Reads one string into token. No null marker is read first, unlike the class sync readers
        /// further down.
        /// </summary>
        public static TokenBroadcast CS_QuavoVan_TokenBroadcast___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast(Reader reader)
        {
            TokenBroadcast result = new TokenBroadcast
            {
                token = reader.ReadString()
            };
            return result;
        }
        /// <summary>
        /// Reads a single boolean into Passed, again without a null marker.
        /// </summary>
        public static ResponseBroadcast CS_QuavoVan_ResponseBroadcast___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast(Reader reader)
        {
            ResponseBroadcast result = new ResponseBroadcast
            {
                Passed = reader.ReadBoolean()
            };
            return result;
        }
        /// <summary>
        /// On the wire, isPressing comes first and then inputDirection. Swapping the two reads
        /// would misparse every move message, because the boolean and the Vector2 occupy different
        /// widths.
        /// </summary>
        public static MoveInputData CS_QuavoVan_MoveInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast(Reader reader)
        {
            MoveInputData result = new MoveInputData
            {
                isPressing = reader.ReadBoolean(),
                inputDirection = reader.ReadVector2()
            };
            return result;
        }
        /// <summary>
        /// status is returned as whatever Int32 was sent. No range check happens here, so a value
        /// like -1 reaches the consumer unchanged.
        /// </summary>
        public static AttackInputData CS_QuavoVan_AttackInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast(Reader reader)
        {
            AttackInputData result = new AttackInputData
            {
                status = reader.ReadInt32(),
                inputDirection = reader.ReadVector2()
            };
            return result;
        }
        /// <summary>
        /// spellIndex is not checked against any spell list here. For example, an index of 7 is
        /// returned as 7 whether or not the character has that many spells.
        /// </summary>
        public static CastSpellInputData CS_QuavoVan_CastSpellInputData___FishNet_002ESerializing_002EReader_0020FishNet_002EBroadcast_002EBroadcast(Reader reader)
        {
            CastSpellInputData result = new CastSpellInputData
            {
                spellIndex = reader.ReadInt32(),
                inputDirection = reader.ReadVector2()
            };
            return result;
        }
        /// <summary>
        /// Resolves a networked object reference and casts it directly. A behaviour of a different
        /// type throws InvalidCastException, while a null result passes through as null because
        /// casting a null reference yields null.
        /// </summary>
        public static ArenaNetworkPlayer CS_QuavoVan_ArenaNetworkPlayer___FishNet_002ESerializing_002EReader_00202(Reader reader)
        {
            return  (ArenaNetworkPlayer)reader.ReadNetworkBehaviour() ;
        }
        
        /// <summary>
        /// Hands the count, keys and values to FishNet's ReadDictionary and returns its result as
        /// is.
        /// </summary>
        public static Dictionary<int, ArenaNetworkPlayer> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002EArenaNetworkPlayer_003E___FishNet_002ESerializing_002EReader_00201(Reader reader)
        {
            Dictionary<int, ArenaNetworkPlayer> result = reader.ReadDictionary<int, ArenaNetworkPlayer>();
            return result;
        }

        /// <summary>
        /// The leading boolean is a null marker, and true means nothing more follows for this
        /// object. Otherwise the fields come in this order: buffID string, source and target entity
        /// references, initDuration and stackCount ints, then the isEnd and isActivated flags.
        /// </summary>
        public static DefaultBuffSyncData CS_QuavoVan_CoreGameplay_DefaultBuffSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            // Example: a stream whose first boolean is true consumes only that byte and returns
            // null. A stream whose first boolean is false continues into buffID.
            if (flag)
            {
                return null;
            }
            // A new object is built on every read, so each caller receives its own instance.
            DefaultBuffSyncData defaultBuffSyncData = new DefaultBuffSyncData();
            defaultBuffSyncData.buffID = reader.ReadString();
            // source and target arrive as network object references through the ArenaEntity
            // reader, not as full entity data.
            defaultBuffSyncData.source = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            defaultBuffSyncData.target = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            defaultBuffSyncData.initDuration = reader.ReadInt32();
            defaultBuffSyncData.stackCount = reader.ReadInt32();
            defaultBuffSyncData.isEnd = reader.ReadBoolean();
            defaultBuffSyncData.isActivated = reader.ReadBoolean();
            return defaultBuffSyncData;
        }
        /// <summary>
        /// Same resolve-and-cast pattern as the ArenaNetworkPlayer reader, with ArenaEntity as the
        /// target type.
        /// </summary>
        public static ArenaEntity CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return  (ArenaEntity)reader.ReadNetworkBehaviour() ;
        }

        /// <summary>
        /// After the null marker it reads id, tag, isActivated and name. The entity readers that
        /// carry these fields read them last, after their own fields.
        /// </summary>
        public static BaseArenaEntitySyncData CS_QuavoVan_CoreGameplay_BaseArenaEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            BaseArenaEntitySyncData baseArenaEntitySyncData = new BaseArenaEntitySyncData();
            baseArenaEntitySyncData.id = reader.ReadInt32();
            // The tag is decoded through the EntityTag reader, which is a plain Int32 cast.
            baseArenaEntitySyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            baseArenaEntitySyncData.isActivated = reader.ReadBoolean();
            baseArenaEntitySyncData.name = reader.ReadString();
            return baseArenaEntitySyncData;
        }
        /// <summary>
        /// The cast does not check that the number is a defined member. An incoming 9, for
        /// instance, yields an EntityTag value with no named member.
        /// </summary>
        public static EntityTag CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return (EntityTag)reader.ReadInt32();
        }
        
        /// <summary>
        /// Character-specific fields come first: data id, skin id, team, casting spell, normal
        /// attack spell and the spell dictionary. The base entity fields come last. Reading the
        /// base block first would shift every later read.
        /// </summary>
        public static CharacterSyncData CS_QuavoVan_CoreGameplay_CharacterSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            CharacterSyncData characterSyncData = new CharacterSyncData();
            characterSyncData.characterDataId = reader.ReadString();
            characterSyncData.selectedSkinId = reader.ReadInt32();
            characterSyncData.team = GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(reader);
            // Both spell fields are network behaviour references cast to AArenaSpell, not spell
            // data.
            characterSyncData.castingSpell = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            characterSyncData.normalAttackSpell = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            // spells maps int keys to spell behaviour references through the dictionary reader
            // registered in InitializeOnce.
            characterSyncData.spells = GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EAArenaSpell_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            characterSyncData.id = reader.ReadInt32();
            characterSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            characterSyncData.isActivated = reader.ReadBoolean();
            characterSyncData.name = reader.ReadString();
            return characterSyncData;
        }
        /// <summary>
        /// The team travels as an Int32. Values outside 0–4 are kept without error, because the
        /// cast does no validation.
        /// </summary>
        public static ArenaTeam CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(Reader reader)
        {
            return (ArenaTeam)reader.ReadInt32();
        }
        /// <summary>
        /// Casting to AArenaSpell also accepts any behaviour type that derives from it.
        /// </summary>
        public static AArenaSpell CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return  (AArenaSpell)reader.ReadNetworkBehaviour() ;
        }
        /// <summary>
        /// Returns FishNet's dictionary result unchanged.
        /// </summary>
        public static Dictionary<int, AArenaSpell> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EAArenaSpell_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            Dictionary<int, AArenaSpell> result = reader.ReadDictionary<int, AArenaSpell>();
            return result;
        }
        /// <summary>
        /// AttackType, CharacterType and CharacterClass below use the same unchecked Int32 cast as
        /// ArenaTeam.
        /// </summary>
        public static AttackType CS_QuavoVan_AttackType___FishNet_002ESerializing_002EReader_0020QuavoVan(Reader reader)
        {
            return (AttackType)reader.ReadInt32();
        }
        public static CharacterType CS_QuavoVan_CharacterType___FishNet_002ESerializing_002EReader_0020QuavoVan(Reader reader)
        {
            return (CharacterType)reader.ReadInt32();
        }
        public static CharacterClass CS_QuavoVan_CharacterClass___FishNet_002ESerializing_002EReader_0020QuavoVan(Reader reader)
        {
            return (CharacterClass)reader.ReadInt32();
        }
        /// <summary>
        /// Reads equippedWeaponId first, then the exact CharacterSyncData field order. A hero
        /// message therefore has one extra leading string ahead of a character-shaped body.
        /// </summary>
        public static HeroSyncData CS_QuavoVan_CoreGameplay_HeroSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            HeroSyncData heroSyncData = new HeroSyncData();
            heroSyncData.equippedWeaponId = reader.ReadString();
            heroSyncData.characterDataId = reader.ReadString();
            heroSyncData.selectedSkinId = reader.ReadInt32();
            heroSyncData.team = GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(reader);
            heroSyncData.castingSpell = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            heroSyncData.normalAttackSpell = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_AArenaSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            heroSyncData.spells = GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EAArenaSpell_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            heroSyncData.id = reader.ReadInt32();
            heroSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            heroSyncData.isActivated = reader.ReadBoolean();
            heroSyncData.name = reader.ReadString();
            return heroSyncData;
        }
        /// <summary>
        /// This reader has no base entity fields. After the null marker it reads only currentState
        /// as an int, followed by four floats.
        /// </summary>
        public static DeadZoneEntitySyncData CS_QuavoVan_CoreGameplay_DeadZoneEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            DeadZoneEntitySyncData deadZoneEntitySyncData = new DeadZoneEntitySyncData();
            deadZoneEntitySyncData.currentState = reader.ReadInt32();
            // The four floats are read in this order: currentSize, nextSize,
            // currentSizeChangeDuration, sizeChangeDuration. Since all four are the same width, a
            // reordering on either side would go undetected and only scramble the values.
            deadZoneEntitySyncData.currentSize = reader.ReadSingle();
            deadZoneEntitySyncData.nextSize = reader.ReadSingle();
            deadZoneEntitySyncData.currentSizeChangeDuration = reader.ReadSingle();
            deadZoneEntitySyncData.sizeChangeDuration = reader.ReadSingle();
            return deadZoneEntitySyncData;
        }
        /// <summary>
        /// One data id string, then the shared base entity block.
        /// </summary>
        public static PowerUpEntitySyncData CS_QuavoVan_CoreGameplay_PowerUpEntitySyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            PowerUpEntitySyncData powerUpEntitySyncData = new PowerUpEntitySyncData();
            powerUpEntitySyncData.powerUpDataId = reader.ReadString();
            powerUpEntitySyncData.id = reader.ReadInt32();
            powerUpEntitySyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            powerUpEntitySyncData.isActivated = reader.ReadBoolean();
            powerUpEntitySyncData.name = reader.ReadString();
            return powerUpEntitySyncData;
        }
        /// <summary>
        /// After the null marker it reads two flags, then the list of entity ids.
        /// </summary>
        public static BushVisionSyncData CS_QuavoVan_CoreGameplay_BushVisionSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            BushVisionSyncData bushVisionSyncData = new BushVisionSyncData();
            bushVisionSyncData.isInBush = reader.ReadBoolean();
            bushVisionSyncData.isTemporaryReveal = reader.ReadBoolean();
            bushVisionSyncData.entityIdCanSee = GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EList_00601_003CSystem_002EInt32_003E___FishNet_002ESerializing_002EReader_00201(reader);
            return bushVisionSyncData;
        }
        /// <summary>
        /// ReadListAllocated returns a List&lt;int&gt; built for this read.
        /// </summary>
        public static List<int> CS_System_002ECollections_002EGeneric_002EList_00601_003CSystem_002EInt32_003E___FishNet_002ESerializing_002EReader_00201(Reader reader)
        {
            List<int> result = reader.ReadListAllocated<int>();
            return result;
        }
        /// <summary>
        /// After the null marker it reads current HP, then current virtual HP, both as floats.
        /// </summary>
        public static AttributeSyncBaseData CS_QuavoVan_AttributeSyncBaseData___FishNet_002ESerializing_002EReader_0020QuavoVan(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            AttributeSyncBaseData attributeSyncBaseData = new AttributeSyncBaseData();
            attributeSyncBaseData.currentHp = reader.ReadSingle();
            attributeSyncBaseData.currentVirtualHp = reader.ReadSingle();
            return attributeSyncBaseData;
        }
        /// <summary>
        /// The whole payload after the null marker is a single int-to-float dictionary.
        /// </summary>
        public static CharacterStatSyncData CS_QuavoVan_CoreGameplay_CharacterStatSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            CharacterStatSyncData characterStatSyncData = new CharacterStatSyncData();
            characterStatSyncData.syncValue = GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002ESingle_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            return characterStatSyncData;
        }
        public static Dictionary<int, float> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002ESingle_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            Dictionary<int, float> result = reader.ReadDictionary<int, float>();
            return result;
        }
        /// <summary>
        /// Same shape as the stat reader, but the dictionary values are booleans.
        /// </summary>
        public static CharacterStatusSyncData CS_QuavoVan_CoreGameplay_CharacterStatusSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            CharacterStatusSyncData characterStatusSyncData = new CharacterStatusSyncData();
            characterStatusSyncData.syncValue = GeneratedReaders___Internal.CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002EBoolean_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            return characterStatusSyncData;
        }
        public static Dictionary<int, bool> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002EBoolean_003E___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            Dictionary<int, bool> result = reader.ReadDictionary<int, bool>();
            return result;
        }
        /// <summary>
        /// Reads the effect id, a world position, a rotation, and then attachTarget as an
        /// ArenaEntity reference.
        /// </summary>
        public static ShowVfxData CS_QuavoVan_CoreGameplay_ShowVfxData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            ShowVfxData showVfxData = new ShowVfxData();
            showVfxData.vfxId = reader.ReadString();
            showVfxData.position = reader.ReadVector3();
            showVfxData.rotation = reader.ReadQuaternion();
            showVfxData.attachTarget = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            return showVfxData;
        }
        /// <summary>
        /// Base prop layout: data id, skin id and team, then the base entity block. The level prop
        /// readers below put their own fields ahead of this same sequence.
        /// </summary>
        public static BaseDynamicPropSyncData CS_QuavoVan_CoreGameplay_BaseDynamicPropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            BaseDynamicPropSyncData baseDynamicPropSyncData = new BaseDynamicPropSyncData();
            baseDynamicPropSyncData.propDataId = reader.ReadString();
            baseDynamicPropSyncData.skinId = reader.ReadInt32();
            baseDynamicPropSyncData.team = GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(reader);
            baseDynamicPropSyncData.id = reader.ReadInt32();
            baseDynamicPropSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            baseDynamicPropSyncData.isActivated = reader.ReadBoolean();
            baseDynamicPropSyncData.name = reader.ReadString();
            return baseDynamicPropSyncData;
        }
        /// <summary>
        /// maxHP is read before currentHP, and both precede the base prop block. Because both are
        /// floats, reading them in the other order would silently swap the two values.
        /// </summary>
        public static LevelCratePropSyncData CS_QuavoVan_CoreGameplay_LevelCratePropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            LevelCratePropSyncData levelCratePropSyncData = new LevelCratePropSyncData();
            levelCratePropSyncData.maxHP = reader.ReadSingle();
            levelCratePropSyncData.currentHP = reader.ReadSingle();
            levelCratePropSyncData.propDataId = reader.ReadString();
            levelCratePropSyncData.skinId = reader.ReadInt32();
            levelCratePropSyncData.team = GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(reader);
            levelCratePropSyncData.id = reader.ReadInt32();
            levelCratePropSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            levelCratePropSyncData.isActivated = reader.ReadBoolean();
            levelCratePropSyncData.name = reader.ReadString();
            return levelCratePropSyncData;
        }
        /// <summary>
        /// isHealingReady is the only field ahead of the base prop block.
        /// </summary>
        public static LevelHealingPointPropSyncData CS_QuavoVan_CoreGameplay_LevelHealingPointPropSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            LevelHealingPointPropSyncData levelHealingPointPropSyncData = new LevelHealingPointPropSyncData();
            levelHealingPointPropSyncData.isHealingReady = reader.ReadBoolean();
            levelHealingPointPropSyncData.propDataId = reader.ReadString();
            levelHealingPointPropSyncData.skinId = reader.ReadInt32();
            levelHealingPointPropSyncData.team = GeneratedReaders___Internal.CS_QuavoVan_ArenaTeam___FishNet_002ESerializing_002EReader_0020QuavoVan(reader);
            levelHealingPointPropSyncData.id = reader.ReadInt32();
            levelHealingPointPropSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            levelHealingPointPropSyncData.isActivated = reader.ReadBoolean();
            levelHealingPointPropSyncData.name = reader.ReadString();
            return levelHealingPointPropSyncData;
        }
        /// <summary>
        /// The data id and the source entity reference come before the base entity block.
        /// </summary>
        public static ProjectileSyncData CS_QuavoVan_CoreGameplay_ProjectileSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            ProjectileSyncData projectileSyncData = new ProjectileSyncData();
            projectileSyncData.projectileDataId = reader.ReadString();
            projectileSyncData.source = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaEntity___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            projectileSyncData.id = reader.ReadInt32();
            projectileSyncData.tag = GeneratedReaders___Internal.CS_QuavoVan_EntityTag___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            projectileSyncData.isActivated = reader.ReadBoolean();
            projectileSyncData.name = reader.ReadString();
            return projectileSyncData;
        }
        /// <summary>
        /// spellOwner goes through the ArenaCharacter reader rather than the ArenaEntity one, so
        /// the resolved behaviour must be an ArenaCharacter or the cast throws.
        /// </summary>
        public static BaseArenaSpellSyncData CS_QuavoVan_CoreGameplay_BaseArenaSpellSyncData___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            bool flag = reader.ReadBoolean();
            if (flag)
            {
                return null;
            }
            BaseArenaSpellSyncData baseArenaSpellSyncData = new BaseArenaSpellSyncData();
            baseArenaSpellSyncData.spellId = reader.ReadString();
            baseArenaSpellSyncData.spellOwner = GeneratedReaders___Internal.CS_QuavoVan_CoreGameplay_ArenaCharacter___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(reader);
            return baseArenaSpellSyncData;
        }
        /// <summary>
        /// Same resolve-and-cast pattern, targeting ArenaCharacter.
        /// </summary>
        public static ArenaCharacter CS_QuavoVan_CoreGameplay_ArenaCharacter___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return  (ArenaCharacter)reader.ReadNetworkBehaviour() ;
        }
        /// <summary>
        /// Same pattern, targeting RangeAttackSpell.
        /// </summary>
        public static RangeAttackSpell CS_QuavoVan_CoreGameplay_RangeAttackSpell___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return  (RangeAttackSpell)reader.ReadNetworkBehaviour() ;
        }
        /// <summary>
        /// Dictionary of int keys to character references, returned as FishNet produces it.
        /// </summary>
        public static Dictionary<int, ArenaCharacter> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CQuavoVan_002ECoreGameplay_002EArenaCharacter_003E___FishNet_002ESerializing_002EReader_00201(Reader reader)
        {
            Dictionary<int, ArenaCharacter> result = reader.ReadDictionary<int, ArenaCharacter>();
            return result;
        }
        /// <summary>
        /// Plain int-to-int dictionary.
        /// </summary>
        public static Dictionary<int, int> CS_System_002ECollections_002EGeneric_002EDictionary_00602_003CSystem_002EInt32_002CSystem_002EInt32_003E___FishNet_002ESerializing_002EReader_00201(Reader reader)
        {
            Dictionary<int, int> result = reader.ReadDictionary<int, int>();
            return result;
        }
        /// <summary>
        /// Same resolve-and-cast pattern, targeting ArenaHero.
        /// </summary>
        public static ArenaHero CS_QuavoVan_CoreGameplay_ArenaHero___FishNet_002ESerializing_002EReader_0020QuavoVan_002ECoreGameplay(Reader reader)
        {
            return  (ArenaHero)reader.ReadNetworkBehaviour() ;
        }
    }
}
