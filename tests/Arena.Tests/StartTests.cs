/*
 * Runs whole matches from the start's own arguments. The heroes spawn at fixed places and play
 * begins; a match left alone ends and quits with the successful exit code; an unknown game id logs
 * a 404 and never leaves Neutral.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
using StandIn;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 3: the start runs one whole match from the command line.
    public class StartTests
    {
        [Fact]
        public void RoomStartsAndPlaysMatchOne()
        {
            using var room = new Room(1);

            Assert.True(room.RunUntil(() => room.Log.Contains("receive player ready"), 10f), room.Log);
            var heroes = Object.FindObjectsOfType<ArenaHero>().Select(hero => (hero.Name, hero.transform.position)).OrderBy(hero => hero.Name);
            // Sorted by name, so the check does not depend on spawn order.
            Assert.Equal(new[] { ("Bot 2", new Vector3(-5, 0, -2)), ("Bot 3", new Vector3(9, 0, -2)), ("Player -1", new Vector3(0, 0, 2)) }, heroes);
            Assert.True(room.RunUntil(() => Object.FindObjectsOfType<ArenaPvpGameplayController>()[0].GetCurrentState() == (int)GameState.Playing, 10f), room.Log);
        }

        [Fact]
        public void MatchLeftAloneEndsWithOneHeroAndQuitsWithSuccess()
        {
            using var room = new Room(1);

            // Nothing is typed, so the match must end on its own within 300 seconds.
            Assert.True(room.RunUntil(() => Engine.QuitRequested, 300f), room.Log);
            Assert.Equal((int)GameState.SuccessfulEnded, Engine.ExitCode);
            Assert.Contains("HEY HEY HEY DISCONNECTED", room.Log);
            Assert.False(Object.FindObjectsOfType<ArenaPlayerManager>()[0].CheckExistPlayer(-1));
        }

        [Fact]
        public void UnknownGameLogsTheErrorAndPlaysNoMatch()
        {
            using var room = new Room(99);

            room.Run(5f);

            Assert.Contains("404", room.Log);
            Assert.Equal((int)GameState.Neutral, Object.FindObjectsOfType<ArenaPvpGameplayController>()[0].GetCurrentState());
            // The failed lookup leaves the room running instead of quitting.
            Assert.False(Engine.QuitRequested);
        }
    }
}
