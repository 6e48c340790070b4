/*
 * Registers a serializer with FishNet for each game type that crosses the network, and defines the
 * write methods behind most of them. InitializeOnce runs at startup and fills the
 * GenericWriter<T>.Write delegate for each type. Any FishNet write of such a type then reaches one
 * of the extension methods below, or one of the custom serializers kept in the QuavoVan
 * namespaces. Sync-data classes use one fixed pattern: a leading boolean marks a null value, and
 * then the fields follow in a set order. Components such as entities, characters and spells are
 * sent as NetworkBehaviour references, not field by field. The reading side must consume the
 * fields in exactly this order, so reordering, adding or removing a write changes the wire format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet.Object.Synchronizing.Internal;
using FishNet.Serializing;
using UnityEngine;
using FishNet.Serializing.Generated;
using QuavoVan;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
namespace FishNet.Serializing.Generated
{
    /// <summary>
    /// Gathers methods which are usable by the user.
    /// While these may be called directly it's recommended to use the Write extensions instead.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
    public static class GeneratedWriters___Internal
    {
        /// <summary>
        /// Unity calls this method by itself at runtime startup through the attribute. Each line
        /// assigns a static delegate, so a type assigned twice keeps only the last writer. Until
        /// this has run, the generic write path has no delegate for these types from this class.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void InitializeOnce()
        {
            // The first five registrations do not use methods from this class. Their byte layout
            // is defined in CustomStatSerializer, CustomStatusSerializer and the PvP serializers,
            // so a change to their wire format belongs there.
            GenericWriter<QuavoVan.CharacterStat>.Write = (Writer writer, QuavoVan.CharacterStat value) => {QuavoVan.CoreGameplay.CustomStatSerializer.WriteArenaUnitStat(writer, value);};
            GenericWriter<QuavoVan.CoreGameplay.CharacterStatus>.Write = (Writer writer, QuavoVan.CoreGameplay.CharacterStatus value) => {QuavoVan.CoreGameplay.CustomStatusSerializer.WriteCharacterStatus(writer, value);};
            GenericWriter<QuavoVan.SolePvpGameplay.ArenaSoleGameData>.Write = (Writer writer, QuavoVan.SolePvpGameplay.ArenaSoleGameData value) => {QuavoVan.SolePvpGameplay.CustomSerializerPvpGameData.WritePvpGameData(writer, value);};
            // MatchPlayerData is in the global namespace, and it is written by the method named
            // WriteArenaPvpUserJoinData, not by a method named after its own type.
            GenericWriter<global::MatchPlayerData>.Write = (Writer writer, global::MatchPlayerData value) => {QuavoVan.SolePvpGameplay.CustomSerializerPvpGameData.WriteArenaPvpUserJoinData(writer, value);};
            GenericWriter<QuavoVan.SolePvpGameplay.GameControllerSyncData>.Write = (Writer writer, QuavoVan.SolePvpGameplay.GameControllerSyncData value) => {QuavoVan.SolePvpGameplay.CustomSerializerServerSyncData.WriteServerSyncData(writer, value);};
            // From here on, each type is sent to the extension method in this class whose name is
            // the lowercased, underscore-joined type name.
            GenericWriter<QuavoVan.TokenBroadcast>.Write = (Writer writer, QuavoVan.TokenBroadcast value) => {writer.Writequavovan_tokenbroadcast(value);};
            GenericWriter<QuavoVan.ResponseBroadcast>.Write = (Writer writer, QuavoVan.ResponseBroadcast value) => {writer.Writequavovan_responsebroadcast(value);};
            GenericWriter<QuavoVan.MoveInputData>.Write = (Writer writer, QuavoVan.MoveInputData value) => {writer.Writequavovan_moveinputdata(value);};
            GenericWriter<QuavoVan.AttackInputData>.Write = (Writer writer, QuavoVan.AttackInputData value) => {writer.Writequavovan_attackinputdata(value);};
            GenericWriter<QuavoVan.CastSpellInputData>.Write = (Writer writer, QuavoVan.CastSpellInputData value) => {writer.Writequavovan_castspellinputdata(value);};
            GenericWriter<QuavoVan.ArenaNetworkPlayer>.Write = (Writer writer, QuavoVan.ArenaNetworkPlayer value) => {writer.Writequavovan_arenanetworkplayer(value);};
            // Each closed dictionary type is its own GenericWriter<T> slot, so Dictionary<int,
            // ArenaNetworkPlayer> and Dictionary<int, float> each need a separate registration.
            GenericWriter<Dictionary<int, QuavoVan.ArenaNetworkPlayer>>.Write = (Writer writer, Dictionary<int, QuavoVan.ArenaNetworkPlayer> value) => {writer.Writedictionary_int_arenanetworkplayer(value);};
            GenericWriter<QuavoVan.CoreGameplay.DefaultBuffSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.DefaultBuffSyncData value) => {writer.Writequavovan_coregameplay_defaultbuffsyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.ArenaEntity>.Write = (Writer writer, QuavoVan.CoreGameplay.ArenaEntity value) => {writer.Writequavovan_coregameplay_arenaentity(value);};
            GenericWriter<QuavoVan.CoreGameplay.BaseArenaEntitySyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.BaseArenaEntitySyncData value) => {writer.Writequavovan_coregameplay_basearenaentitysyncdata(value);};
            GenericWriter<QuavoVan.EntityTag>.Write = (Writer writer, QuavoVan.EntityTag value) => {writer.Writequavovan_entitytag(value);};
            GenericWriter<QuavoVan.CoreGameplay.CharacterSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.CharacterSyncData value) => {writer.Writequavovan_coregameplay_charactersyncdata(value);};
            GenericWriter<QuavoVan.ArenaTeam>.Write = (Writer writer, QuavoVan.ArenaTeam value) => {writer.Writequavovan_arenateam(value);};
            GenericWriter<QuavoVan.CoreGameplay.AArenaSpell>.Write = (Writer writer, QuavoVan.CoreGameplay.AArenaSpell value) => {writer.Writequavovan_coregameplay_aarenaspell(value);};
            GenericWriter<Dictionary<int, QuavoVan.CoreGameplay.AArenaSpell>>.Write = (Writer writer, Dictionary<int, QuavoVan.CoreGameplay.AArenaSpell> value) => {writer.Writedictionary_int_aarenaspell(value);};
            GenericWriter<QuavoVan.AttackType>.Write = (Writer writer, QuavoVan.AttackType value) => {writer.Writequavovan_attacktype(value);};
            GenericWriter<QuavoVan.CharacterType>.Write = (Writer writer, QuavoVan.CharacterType value) => {writer.Writequavovan_charactertype(value);};
            GenericWriter<QuavoVan.CharacterClass>.Write = (Writer writer, QuavoVan.CharacterClass value) => {writer.Writequavovan_characterclass(value);};
            GenericWriter<QuavoVan.CoreGameplay.HeroSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.HeroSyncData value) => {writer.Writequavovan_coregameplay_herosyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.DeadZoneEntitySyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.DeadZoneEntitySyncData value) => {writer.Writequavovan_coregameplay_deadzoneentitysyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.PowerUpEntitySyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.PowerUpEntitySyncData value) => {writer.Writequavovan_coregameplay_powerupentitysyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.BushVisionSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.BushVisionSyncData value) => {writer.Writequavovan_coregameplay_bushvisionsyncdata(value);};
            // List<int> is registered for its own use and is also the type of
            // BushVisionSyncData.entityIdCanSee.
            GenericWriter<List<int>>.Write = (Writer writer, List<int> value) => {writer.Writelist_int(value);};
            GenericWriter<QuavoVan.AttributeSyncBaseData>.Write = (Writer writer, QuavoVan.AttributeSyncBaseData value) => {writer.Writequavovan_attributesyncbasedata(value);};
            GenericWriter<QuavoVan.CoreGameplay.CharacterStatSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.CharacterStatSyncData value) => {writer.Writequavovan_coregameplay_characterstatsyncdata(value);};
            GenericWriter<Dictionary<int, float>>.Write = (Writer writer, Dictionary<int, float> value) => {writer.Writedictionary_int_float(value);};
            GenericWriter<QuavoVan.CoreGameplay.CharacterStatusSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.CharacterStatusSyncData value) => {writer.Writequavovan_coregameplay_characterstatussyncdata(value);};
            GenericWriter<Dictionary<int, bool>>.Write = (Writer writer, Dictionary<int, bool> value) => {writer.Writedictionary_int_bool(value);};
            GenericWriter<QuavoVan.CoreGameplay.ShowVfxData>.Write = (Writer writer, QuavoVan.CoreGameplay.ShowVfxData value) => {writer.Writequavovan_coregameplay_showvfxdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.BaseDynamicPropSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.BaseDynamicPropSyncData value) => {writer.Writequavovan_coregameplay_basedynamicpropsyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.LevelCratePropSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.LevelCratePropSyncData value) => {writer.Writequavovan_coregameplay_levelcratepropsyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.LevelHealingPointPropSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.LevelHealingPointPropSyncData value) => {writer.Writequavovan_coregameplay_levelhealingpointpropsyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.ProjectileSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.ProjectileSyncData value) => {writer.Writequavovan_coregameplay_projectilesyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.BaseArenaSpellSyncData>.Write = (Writer writer, QuavoVan.CoreGameplay.BaseArenaSpellSyncData value) => {writer.Writequavovan_coregameplay_basearenaspellsyncdata(value);};
            GenericWriter<QuavoVan.CoreGameplay.ArenaCharacter>.Write = (Writer writer, QuavoVan.CoreGameplay.ArenaCharacter value) => {writer.Writequavovan_coregameplay_arenacharacter(value);};
            GenericWriter<QuavoVan.CoreGameplay.RangeAttackSpell>.Write = (Writer writer, QuavoVan.CoreGameplay.RangeAttackSpell value) => {writer.Writequavovan_coregameplay_rangeattackspell(value);};
            GenericWriter<Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter>>.Write = (Writer writer, Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter> value) => {writer.Writedictionary_int_arenacharacter(value);};
            GenericWriter<Dictionary<int, int>>.Write = (Writer writer, Dictionary<int, int> value) => {writer.Writedictionary_int_int(value);};
            // ArenaHero is sent as a NetworkBehaviour reference, like the other component types
            // registered above.
            GenericWriter<QuavoVan.CoreGameplay.ArenaHero>.Write = (Writer writer, QuavoVan.CoreGameplay.ArenaHero value) => {writer.Writequavovan_coregameplay_arenahero(value);};
        }
        /// <summary>
        /// Writes only the token string, with no null flag for the broadcast itself. Any other
        /// fields on TokenBroadcast are not sent.
        /// </summary>
        public static void Writequavovan_tokenbroadcast(this Writer writer, QuavoVan.TokenBroadcast value)
        {
            writer.WriteString(value.token);
        }

        /// <summary>
        /// The whole response on the wire is this single boolean.
        /// </summary>
        public static void Writequavovan_responsebroadcast(this Writer writer, QuavoVan.ResponseBroadcast value)
        {
            writer.WriteBoolean(value.Passed);
        }

        /// <summary>
        /// Writes the pressed flag first and then the direction. The reader must read a boolean
        /// followed by a Vector2 in that order.
        /// </summary>
        public static void Writequavovan_moveinputdata(this Writer writer, QuavoVan.MoveInputData value)
        {
            writer.WriteBoolean(value.isPressing);
            // The cast to UnityEngine.Vector2 means inputDirection must convert to Vector2. Only
            // its two components reach the wire.
            writer.WriteVector2((UnityEngine.Vector2)value.inputDirection);
        }

        /// <summary>
        /// status is cast to Int32 and packed, so small values take fewer bytes than a fixed
        /// four-byte int.
        /// </summary>
        public static void Writequavovan_attackinputdata(this Writer writer, QuavoVan.AttackInputData value)
        {
            writer.WriteInt32((Int32)value.status, AutoPackType.Packed);
            writer.WriteVector2((UnityEngine.Vector2)value.inputDirection);
        }

        /// <summary>
        /// The layout matches AttackInputData, with spellIndex in place of status: a packed int
        /// followed by a Vector2.
        /// </summary>
        public static void Writequavovan_castspellinputdata(this Writer writer, QuavoVan.CastSpellInputData value)
        {
            writer.WriteInt32((Int32)value.spellIndex, AutoPackType.Packed);
            writer.WriteVector2((UnityEngine.Vector2)value.inputDirection);
        }

        /// <summary>
        /// The player goes out as a NetworkBehaviour reference. The receiver resolves it to its own
        /// copy of the object, and none of the player's fields are serialized.
        /// </summary>
        public static void Writequavovan_arenanetworkplayer(this Writer writer, QuavoVan.ArenaNetworkPlayer value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

        /// <summary>
        /// Counting and null handling are left to WriteDictionary. Keys and values go through the
        /// generic write path, which is why ArenaNetworkPlayer also has its own registration.
        /// </summary>
        public static void Writedictionary_int_arenanetworkplayer(this Writer writer, Dictionary<int, QuavoVan.ArenaNetworkPlayer> value)
        {
            writer.WriteDictionary<int, QuavoVan.ArenaNetworkPlayer>(value);
        }

        /// <summary>
        /// The leading boolean is a null flag: true means null, and nothing more is written for
        /// this value. For a non-null buff the stream is false, buffID, source reference, target
        /// reference, packed initDuration, packed stackCount, isEnd and isActivated.
        /// </summary>
        public static void Writequavovan_coregameplay_defaultbuffsyncdata(this Writer writer, QuavoVan.CoreGameplay.DefaultBuffSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.buffID);
            // Both source and target are written as entity references, so the buff data points at
            // existing networked objects and does not copy them.
            writer.Writequavovan_coregameplay_arenaentity(value.source);
            writer.Writequavovan_coregameplay_arenaentity(value.target);
            // Both counters are cast to Int32 before packing, so whatever their declared type,
            // only an Int32 value is sent.
            writer.WriteInt32((Int32)value.initDuration, AutoPackType.Packed);
            writer.WriteInt32((Int32)value.stackCount, AutoPackType.Packed);
            // The two flags go last. Their relative order must match the reader, because two
            // booleans cannot be told apart on the wire.
            writer.WriteBoolean(value.isEnd);
            writer.WriteBoolean(value.isActivated);
        }

        /// <summary>
        /// ArenaEntity, ArenaCharacter, AArenaSpell, RangeAttackSpell, ArenaHero and
        /// ArenaNetworkPlayer all share this one-line reference form.
        /// </summary>
        public static void Writequavovan_coregameplay_arenaentity(this Writer writer, QuavoVan.CoreGameplay.ArenaEntity value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

        /// <summary>
        /// The four fields written here, id, tag, isActivated and name, come back as the same tail
        /// sequence in the character, hero, power-up, prop and projectile writers.
        /// </summary>
        public static void Writequavovan_coregameplay_basearenaentitysyncdata(this Writer writer, QuavoVan.CoreGameplay.BaseArenaEntitySyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            // id is packed. It comes before tag, and tag is itself an enum written as a packed
            // Int32.
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// An enum goes out as its underlying value cast to Int32 and packed. For example, a tag
        /// whose numeric value is 3 is written as the packed int 3, so renumbering enum members
        /// changes what receivers decode.
        /// </summary>
        public static void Writequavovan_entitytag(this Writer writer, QuavoVan.EntityTag value)
        {
            writer.WriteInt32((Int32)value, AutoPackType.Packed);
        }

        /// <summary>
        /// The type-specific fields come first: data id, skin, team, casting spell, normal attack
        /// spell and the spell dictionary. Then the four base fields follow in the same order as
        /// BaseArenaEntitySyncData.
        /// </summary>
        public static void Writequavovan_coregameplay_charactersyncdata(this Writer writer, QuavoVan.CoreGameplay.CharacterSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.characterDataId);
            writer.WriteInt32((Int32)value.selectedSkinId, AutoPackType.Packed);
            writer.Writequavovan_arenateam(value.team);
            // Each spell is written as a component reference. The reader gets references to spell
            // objects it already has, not spell state.
            writer.Writequavovan_coregameplay_aarenaspell(value.castingSpell);
            writer.Writequavovan_coregameplay_aarenaspell(value.normalAttackSpell);
            // The spell dictionary goes through WriteDictionary, and each AArenaSpell value falls
            // back to the reference writer registered for that type.
            writer.Writedictionary_int_aarenaspell(value.spells);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// The team enum is packed like the other enums. The character, hero and prop writers all
        /// call this method.
        /// </summary>
        public static void Writequavovan_arenateam(this Writer writer, QuavoVan.ArenaTeam value)
        {
            writer.WriteInt32((Int32)value, AutoPackType.Packed);
        }

        /// <summary>
        /// A spell is written as a NetworkBehaviour reference.
        /// </summary>
        public static void Writequavovan_coregameplay_aarenaspell(this Writer writer, QuavoVan.CoreGameplay.AArenaSpell value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

        /// <summary>
        /// Only the delegate registered for AArenaSpell decides how the values are encoded.
        /// </summary>
        public static void Writedictionary_int_aarenaspell(this Writer writer, Dictionary<int, QuavoVan.CoreGameplay.AArenaSpell> value)
        {
            writer.WriteDictionary<int, QuavoVan.CoreGameplay.AArenaSpell>(value);
        }

        /// <summary>
        /// AttackType, CharacterType and CharacterClass are each a single packed Int32 of the
        /// enum's value.
        /// </summary>
        public static void Writequavovan_attacktype(this Writer writer, QuavoVan.AttackType value)
        {
            writer.WriteInt32((Int32)value, AutoPackType.Packed);
        }

        public static void Writequavovan_charactertype(this Writer writer, QuavoVan.CharacterType value)
        {
            writer.WriteInt32((Int32)value, AutoPackType.Packed);
        }

        public static void Writequavovan_characterclass(this Writer writer, QuavoVan.CharacterClass value)
        {
            writer.WriteInt32((Int32)value, AutoPackType.Packed);
        }

        /// <summary>
        /// Matches the CharacterSyncData layout with one extra string, equippedWeaponId, placed
        /// first. A reader must consume that string before characterDataId, or every later field
        /// shifts.
        /// </summary>
        public static void Writequavovan_coregameplay_herosyncdata(this Writer writer, QuavoVan.CoreGameplay.HeroSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.equippedWeaponId);
            writer.WriteString(value.characterDataId);
            writer.WriteInt32((Int32)value.selectedSkinId, AutoPackType.Packed);
            writer.Writequavovan_arenateam(value.team);
            writer.Writequavovan_coregameplay_aarenaspell(value.castingSpell);
            writer.Writequavovan_coregameplay_aarenaspell(value.normalAttackSpell);
            writer.Writedictionary_int_aarenaspell(value.spells);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// No base entity fields are written, only a packed state and four floats. A non-null value
        /// is therefore a boolean, a packed int and then sixteen fixed bytes.
        /// </summary>
        public static void Writequavovan_coregameplay_deadzoneentitysyncdata(this Writer writer, QuavoVan.CoreGameplay.DeadZoneEntitySyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteInt32((Int32)value.currentState, AutoPackType.Packed);
            // Floats are written unpacked, at their full four-byte size.
            writer.WriteSingle((Single)value.currentSize, AutoPackType.Unpacked);
            writer.WriteSingle((Single)value.nextSize, AutoPackType.Unpacked);
            writer.WriteSingle((Single)value.currentSizeChangeDuration, AutoPackType.Unpacked);
            writer.WriteSingle((Single)value.sizeChangeDuration, AutoPackType.Unpacked);
        }

        /// <summary>
        /// The only type-specific field is powerUpDataId, and it comes before the shared id, tag,
        /// isActivated and name sequence.
        /// </summary>
        public static void Writequavovan_coregameplay_powerupentitysyncdata(this Writer writer, QuavoVan.CoreGameplay.PowerUpEntitySyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.powerUpDataId);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// Two flags come first, then the list of entity ids that can see this target. The list
        /// encoding is left to WriteList.
        /// </summary>
        public static void Writequavovan_coregameplay_bushvisionsyncdata(this Writer writer, QuavoVan.CoreGameplay.BushVisionSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteBoolean(value.isInBush);
            writer.WriteBoolean(value.isTemporaryReveal);
            // The list goes through Writelist_int, the same method registered for List<int>, so
            // both paths produce identical bytes.
            writer.Writelist_int(value.entityIdCanSee);
        }

        /// <summary>
        /// WriteList writes the count and the elements. A null list is handled by WriteList, not by
        /// this class.
        /// </summary>
        public static void Writelist_int(this Writer writer, List<int> value)
        {
            writer.WriteList<int>(value);
        }

        /// <summary>
        /// Both hit-point values are written as full-size floats, currentHp first.
        /// </summary>
        public static void Writequavovan_attributesyncbasedata(this Writer writer, QuavoVan.AttributeSyncBaseData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteSingle((Single)value.currentHp, AutoPackType.Unpacked);
            writer.WriteSingle((Single)value.currentVirtualHp, AutoPackType.Unpacked);
        }

        /// <summary>
        /// The entire payload after the null flag is one int-to-float dictionary. What each key
        /// means is left to the code that builds and reads it.
        /// </summary>
        public static void Writequavovan_coregameplay_characterstatsyncdata(this Writer writer, QuavoVan.CoreGameplay.CharacterStatSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.Writedictionary_int_float(value.syncValue);
        }

        /// <summary>
        /// Each entry is an int key and a float value, both written through FishNet's built-in
        /// writers.
        /// </summary>
        public static void Writedictionary_int_float(this Writer writer, Dictionary<int, float> value)
        {
            writer.WriteDictionary<int, float>(value);
        }

        /// <summary>
        /// The layout mirrors CharacterStatSyncData, with boolean values in place of floats.
        /// </summary>
        public static void Writequavovan_coregameplay_characterstatussyncdata(this Writer writer, QuavoVan.CoreGameplay.CharacterStatusSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.Writedictionary_int_bool(value.syncValue);
        }

        /// <summary>
        /// The dictionary's encoding is left to WriteDictionary.
        /// </summary>
        public static void Writedictionary_int_bool(this Writer writer, Dictionary<int, bool> value)
        {
            writer.WriteDictionary<int, bool>(value);
        }

        /// <summary>
        /// A non-null value is written as the vfx id, a full Vector3 position, a packed rotation
        /// and an optional attach target reference.
        /// </summary>
        public static void Writequavovan_coregameplay_showvfxdata(this Writer writer, QuavoVan.CoreGameplay.ShowVfxData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.vfxId);
            writer.WriteVector3((UnityEngine.Vector3)value.position);
            // The rotation is packed, so it uses less space than four raw floats.
            writer.WriteQuaternion((UnityEngine.Quaternion)value.rotation, AutoPackType.Packed);
            // attachTarget goes out as an entity reference. Whether a null target is allowed is
            // left to WriteNetworkBehaviour.
            writer.Writequavovan_coregameplay_arenaentity(value.attachTarget);
        }

        /// <summary>
        /// The prop fields propDataId, skinId and team are followed by the shared base sequence.
        /// The crate and healing-point writers repeat this block after their own fields.
        /// </summary>
        public static void Writequavovan_coregameplay_basedynamicpropsyncdata(this Writer writer, QuavoVan.CoreGameplay.BaseDynamicPropSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.propDataId);
            writer.WriteInt32((Int32)value.skinId, AutoPackType.Packed);
            writer.Writequavovan_arenateam(value.team);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// The crate's two HP floats come before the shared prop block, so the reader must take
        /// maxHP and then currentHP before propDataId.
        /// </summary>
        public static void Writequavovan_coregameplay_levelcratepropsyncdata(this Writer writer, QuavoVan.CoreGameplay.LevelCratePropSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            // maxHP is written before currentHP. Swapping them would go unnoticed on the wire,
            // because both are plain floats.
            writer.WriteSingle((Single)value.maxHP, AutoPackType.Unpacked);
            writer.WriteSingle((Single)value.currentHP, AutoPackType.Unpacked);
            writer.WriteString(value.propDataId);
            writer.WriteInt32((Int32)value.skinId, AutoPackType.Packed);
            writer.Writequavovan_arenateam(value.team);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// One readiness flag comes first, then the same prop and base sequence as
        /// BaseDynamicPropSyncData.
        /// </summary>
        public static void Writequavovan_coregameplay_levelhealingpointpropsyncdata(this Writer writer, QuavoVan.CoreGameplay.LevelHealingPointPropSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteBoolean(value.isHealingReady);
            writer.WriteString(value.propDataId);
            writer.WriteInt32((Int32)value.skinId, AutoPackType.Packed);
            writer.Writequavovan_arenateam(value.team);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// The projectile's data id and source entity reference come before the shared base fields.
        /// </summary>
        public static void Writequavovan_coregameplay_projectilesyncdata(this Writer writer, QuavoVan.CoreGameplay.ProjectileSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.projectileDataId);
            writer.Writequavovan_coregameplay_arenaentity(value.source);
            writer.WriteInt32((Int32)value.id, AutoPackType.Packed);
            writer.Writequavovan_entitytag(value.tag);
            writer.WriteBoolean(value.isActivated);
            writer.WriteString(value.name);
        }

        /// <summary>
        /// Only spellId and the owner reference are written. None of the shared entity fields are
        /// included.
        /// </summary>
        public static void Writequavovan_coregameplay_basearenaspellsyncdata(this Writer writer, QuavoVan.CoreGameplay.BaseArenaSpellSyncData value)
        {
            if (value == null)
            {
                writer.WriteBoolean(true);
                return;
            }
            else
                writer.WriteBoolean(false);

            writer.WriteString(value.spellId);
            writer.Writequavovan_coregameplay_arenacharacter(value.spellOwner);
        }

        /// <summary>
        /// A character is sent only as a reference.
        /// </summary>
        public static void Writequavovan_coregameplay_arenacharacter(this Writer writer, QuavoVan.CoreGameplay.ArenaCharacter value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

        /// <summary>
        /// RangeAttackSpell has its own registration even though it is written the same way as
        /// AArenaSpell, because the generic writer looks up delegates by exact type.
        /// </summary>
        public static void Writequavovan_coregameplay_rangeattackspell(this Writer writer, QuavoVan.CoreGameplay.RangeAttackSpell value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

        /// <summary>
        /// The values use the ArenaCharacter reference writer registered above.
        /// </summary>
        public static void Writedictionary_int_arenacharacter(this Writer writer, Dictionary<int, QuavoVan.CoreGameplay.ArenaCharacter> value)
        {
            writer.WriteDictionary<int, QuavoVan.CoreGameplay.ArenaCharacter>(value);
        }

        /// <summary>
        /// Both keys and values go through FishNet's built-in int writer.
        /// </summary>
        public static void Writedictionary_int_int(this Writer writer, Dictionary<int, int> value)
        {
            writer.WriteDictionary<int, int>(value);
        }

        /// <summary>
        /// A hero is written as a NetworkBehaviour reference, so none of its fields are sent here.
        /// </summary>
        public static void Writequavovan_coregameplay_arenahero(this Writer writer, QuavoVan.CoreGameplay.ArenaHero value)
        {
            writer.WriteNetworkBehaviour((NetworkBehaviour)value);
        }

    }
}
