/*
 * FishNet writer and reader extension methods for match data and for game controller sync data.
 * Each Read method must consume exactly the fields its Write method produced, in the same order
 * and with the same types, or every value after a mismatch is misread. The player list goes over
 * the wire as a count prefix followed by that many entries. The start countdown travels as whole
 * milliseconds, and the sync time travels as a double.
 */
using FishNet.Serializing;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    #region CustomSerializerArenaSoleGameData
    public static class CustomSerializerPvpGameData
    {
        #region ArenaPvpGameData
        public static void WritePvpGameData(this Writer writer, ArenaSoleGameData value)
        {
            writer.WriteInt32(value.id);
            writer.WriteString(value.mode);
            writer.WriteString(value.instance_host);
            writer.WriteInt32(value.instance_port);
            writer.WriteBoolean(value.is_over);

            // A null player list is written as count 0, so the reader rebuilds it as an empty
            // list, not null.
            int length = value.players?.Count ?? 0;
            writer.WriteInt32(length);

            if (value.players == null) return;
            foreach (var userJoinData in value.players)
            {
                writer.WriteArenaPvpUserJoinData(userJoinData);
            }
        }

        public static ArenaSoleGameData ReadPvpGameData(this Reader reader)
        {
            var id = reader.ReadInt32();
            var mode = reader.ReadString();
            var instance_host = reader.ReadString();
            var instance_port = reader.ReadInt32();
            var is_over = reader.ReadBoolean();

            int length = reader.ReadInt32();
            var joinDatas = new List<MatchPlayerData>();
            // With a count of 0 the loop never runs and players ends up as an empty list.
            for (int i = 0; i < length; ++i)
            {
                joinDatas.Add(reader.ReadArenaPvpUserJoinData());
            }

            return new ArenaSoleGameData()
            {
                id = id,
                mode = mode,
                instance_host = instance_host,
                instance_port = instance_port,
                is_over = is_over,
                players = joinDatas
            };
        }

        /// <summary>
        /// The wire order is user_id, bot, hero, hero_skin, weapon, team, and
        /// ReadArenaPvpUserJoinData reads the fields in this same order.
        /// </summary>
        public static void WriteArenaPvpUserJoinData(this Writer writer, MatchPlayerData value)
        {
            writer.WriteInt32(value.user_id);
            writer.WriteBoolean(value.bot);

            writer.WriteString(value.hero);
            writer.WriteInt32(value.hero_skin);
            writer.WriteString(value.weapon);
            writer.WriteInt32(value.team);
        }

        public static MatchPlayerData ReadArenaPvpUserJoinData(this Reader reader)
        {
            var userId = reader.ReadInt32();
            // The bot flag is read second, straight after the id, to match the writer, even though
            // the object initializer lists it later.
            var isBot = reader.ReadBoolean();

            var heroId = reader.ReadString();
            var skinId = reader.ReadInt32();
            var weaponId = reader.ReadString();
            var team = reader.ReadInt32();
            return new MatchPlayerData()
            {
                user_id = userId,
                hero = heroId,
                hero_skin = skinId,
                weapon = weaponId,
                bot = isBot,
                team = team
            };
        }
        #endregion ArenaPvpGameData
    }
    #endregion CustomSerializerArenaSoleGameData

    public static class CustomSerializerServerSyncData
    {
        #region GameControllerSyncData
        public static void WriteServerSyncData(this Writer writer, GameControllerSyncData value)
        {
            writer.WriteInt32(value.currentState);
            // Seconds become integer milliseconds and the cast truncates, so 2.5678 is sent as
            // 2567 and read back as 2.567.
            writer.WriteInt32((int)(value.currentStartCountdown * 1000f));
            // The long sync time is written as a double and cast back to long on read. The round
            // trip is exact only while the value fits a double's 53-bit mantissa.
            writer.WriteDouble(value.serverSyncTime);
            writer.WriteInt32(value.remainAlivePeto);
            writer.WriteInt32(value.currentGameDuration);
            // The kill order list is written last, so ReadList must also come last on the reading
            // side.
            writer.WriteList(value.finishedPlayers);
        }

        public static GameControllerSyncData ReadServerSyncData(this Reader reader)
        {
            var state = reader.ReadInt32();
            var currentStartCountdown = reader.ReadInt32() / 1000f;
            var serverSyncTime = (long) reader.ReadDouble();
            var remainAlivePeto = reader.ReadInt32();
            var currentGameDuration = reader.ReadInt32();
            var finishedPlayers = new List<int>();
            reader.ReadList(ref finishedPlayers);
            // The arguments follow the GameControllerSyncData constructor order, not the wire
            // order.
            return new GameControllerSyncData(state, currentStartCountdown, serverSyncTime, remainAlivePeto, currentGameDuration, finishedPlayers);
        }
        #endregion GameControllerSyncData
    }
}
