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
            Assert.True(room.RunUntil(() => Object.FindObjectsOfType<ArenaPvpGameplayController>()[0].GetCurrentState() == (int)GameState.Playing, 10f), room.Log);
        }

        [Fact]
        public void MatchLeftAloneEndsWithOneHeroAndQuitsWithSuccess()
        {
            using var room = new Room(1);

            Assert.True(room.RunUntil(() => Engine.QuitRequested, 300f), room.Log);
            Assert.Equal((int)GameState.SuccessfulEnded, Engine.ExitCode);
            Assert.Contains("HEY HEY HEY DISCONNECTED", room.Log);
        }

        [Fact]
        public void UnknownGameLogsTheErrorAndPlaysNoMatch()
        {
            using var room = new Room(99);

            room.Run(5f);

            Assert.Contains("404", room.Log);
            Assert.Equal((int)GameState.Neutral, Object.FindObjectsOfType<ArenaPvpGameplayController>()[0].GetCurrentState());
            Assert.False(Engine.QuitRequested);
        }
    }
}
