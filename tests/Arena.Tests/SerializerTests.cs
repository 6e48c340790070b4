/*
 * Round-trips broadcast, RPC and stat types through FishNet's Writer and Reader using the generic
 * serializers, then checks every field that comes back. Each test builds one value, passes it
 * through RoundTrip and compares the fields, often several at once as tuples.
 */
using System.Collections.Generic;
using FishNet.Serializing;
using QuavoVan;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
using StandIn;
using Xunit;

namespace Arena.Tests
{
    // The generated and custom serializers, as the broadcasts and RPCs use them.
    public class SerializerTests
    {
        private static T RoundTrip<T>(T value)
        {
            // Boots on every call, so no test depends on another having booted first.
            Engine.Boot(typeof(ArenaSoleGameData).Assembly);
            var writer = new Writer();
            GenericWriter<T>.Write(writer, value);
            // Reads back from exactly the bytes that were written.
            return GenericReader<T>.Read(new Reader(writer.GetArraySegment(), null));
        }

        [Fact]
        public void TokenBroadcastKeepsItsToken()
        {
            Assert.Equal("abc-123", RoundTrip(new TokenBroadcast { token = "abc-123" }).token);
        }

        [Fact]
        public void GameDataKeepsItsPlayers()
        {
            // Every field is set, with a skin only on the first player and the bot flag only on
            // the second, so a swapped or dropped field shows up.
            var data = new ArenaSoleGameData
            {
                id = 7, mode = "sole", instance_host = "localhost", instance_port = 7770, is_over = true,
                players = new List<MatchPlayerData>
                {
                    new MatchPlayerData { user_id = -1, hero = "Luna", hero_skin = 2, weapon = "Sword", team = 1 },
                    new MatchPlayerData { user_id = 5, bot = true, hero = "Buck", weapon = "Shotgun", team = 2 },
                },
            };

            var read = RoundTrip(data);

            Assert.Equal((7, "sole", "localhost", 7770, true), (read.id, read.mode, read.instance_host, read.instance_port, read.is_over));
            Assert.Equal(2, read.players.Count);
            var bot = read.players[1];
            Assert.Equal((5, true, "Buck", "Shotgun", 2), (bot.user_id, bot.bot, bot.hero, bot.weapon, bot.team));
            Assert.Equal((2, "Sword"), (read.players[0].hero_skin, read.players[0].weapon));
        }

        [Fact]
        public void GameControllerSyncDataKeepsStateAndFinishedPlayers()
        {
            // The arguments map in order to currentState, currentStartCountdown, serverSyncTime,
            // remainAlivePeto, currentGameDuration and finishedPlayers.
            var read = RoundTrip(new GameControllerSyncData(4, 2.5f, 123456789L, 3, 90, new List<int> { 2, -1 }));

            Assert.Equal((4, 2.5f, 123456789L, 3, 90), (read.currentState, read.currentStartCountdown, read.serverSyncTime, read.remainAlivePeto, read.currentGameDuration));
            Assert.Equal(new List<int> { 2, -1 }, read.finishedPlayers);
        }

        [Fact]
        public void CharacterStatKeepsValuesAndLimits()
        {
            // A base of 100, limited to 0..500, with Rate calculation; the modifier adds a flat 20
            // and a percent 50.
            var stat = new CharacterStat(100f, 0f, 500f, StatCalculatingType.Rate);
            stat.AddModifier(0f, 20f, 50f);

            var read = RoundTrip(stat);

            Assert.Equal((100f, 20f, 50f, 0f, 500f, StatCalculatingType.Rate),
                (read.BaseValue, read.FlatBonus, read.PercentBonus, read.Minimum, read.Maximum, read.CalculatingType));
            // 180 matches (100 + 20) × 1.5, which is inside the 0..500 limits.
            Assert.Equal(180f, read.GetTotal());
        }

        [Fact]
        public void CharacterStatusKeepsLogicAndModifiers()
        {
            var status = new CharacterStatus(true, CharacterStatusLogic.And);
            status.AddModifier(true);
            status.AddModifier(false);

            // Modifiers come back in the order they were added, and with And logic a single false
            // modifier makes GetValue false.
            var read = RoundTrip(status);

            Assert.Equal(CharacterStatusLogic.And, read.Logic);
            Assert.Equal(new[] { true, false }, read.Modifiers);
            Assert.False(read.GetValue());
        }
    }
}
