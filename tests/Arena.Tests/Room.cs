using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Arena.Host;
using QuavoVan.CoreGameplay;
using StandIn;

namespace Arena.Tests
{
    // The room as the start builds it, from the start's own arguments, driven frame by frame with the start's
    // commands; what it logs is kept for the test to read.
    public sealed class Room : IDisposable
    {
        private readonly StringWriter log = new StringWriter();
        /// <summary>
        /// The console is kept to be restored on Dispose, since the log takes its place.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        public string Log => log.ToString();

        public Room(int gameId)
        {
            // Each room starts from a reset world, whatever an earlier test left.
            Engine.Reset();
            // The same arguments go to the start and to the process command line, so both readings
            // agree.
            var args = new[] { "-game_id", gameId.ToString(), "-port", "7770", "-host", "127.0.0.1" };
            // The process's command line, as ArenaRoomController reads it when the start is run with these arguments.
            typeof(Environment).GetField("s_commandLineArgs", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new[] { "Arena.Host" }.Concat(args).ToArray());
            // Redirected before the start runs, so its first lines land in the log.
            Console.SetOut(log);
            Program.Start(args);
        }

        // The room of that match, with the playing window open and its controls ready for the fingers.
        public static Room Playing(int gameId)
        {
            var room = new Room(gameId);
            // Fails with the whole log as its message, so a stuck start shows where it stopped.
            if (!room.RunUntil(() => room.Log.Contains("[UI] open ActionPhaseWindow"), 15f))
            {
                throw new TimeoutException(room.Log);
            }

            room.Run(0.1f);
            return room;
        }

        public static ArenaHero Hero(string name)
        {
            // Single throws unless exactly one hero has the name.
            return UnityEngine.Object.FindObjectsOfType<ArenaHero>().Single(hero => hero.Name == name);
        }

        // S seconds of play, at the start's frame rate or at the given frame time.
        public void Run(float seconds, float frameTime = Program.FrameTime)
        {
            // Stops early once the start asks to quit; summed float frame times can add a frame,
            // e.g. 1.5 s at 0.02 s is 75 or 76 steps.
            for (float time = 0f; time < seconds && !Engine.QuitRequested; time += frameTime)
            {
                Engine.Step(frameTime);
            }
        }

        public bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            // The condition is checked before each frame, so one already true runs no frame; the
            // final check is the answer.
            for (float time = 0f; time < maxSeconds && !condition(); time += Program.FrameTime)
            {
                Engine.Step(Program.FrameTime);
            }

            return condition();
        }

        // A command line as the player types it; `wait S` lets S seconds of play pass.
        public string Command(string line)
        {
            var output = PlayerCommands.Run(line, out var waitSeconds);
            // A wait of 0 steps no frame, since the loop's test fails at once.
            Run(waitSeconds);
            return output;
        }

        public void Dispose()
        {
            // The console is restored before the reset, so anything printed while resetting goes
            // to it.
            Console.SetOut(console);
            Engine.Reset();
        }
    }
}
