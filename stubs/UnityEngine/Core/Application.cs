// Stand-in for UnityEngine.Application (Unity engine): quitting the player with an exit code.
namespace UnityEngine
{
    public static class Application
    {
        // Asks the host's frame loop to stop; the process then exits with exitCode.
        public static void Quit(int exitCode)
        {
            StandIn.Engine.QuitRequested = true;
            StandIn.Engine.ExitCode = exitCode;
        }
    }
}
