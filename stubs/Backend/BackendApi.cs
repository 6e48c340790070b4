// Stand-in for the game backend's HTTP API (not reachable here): answers GET arena/matches/{id} with that
// match's JSON from matches.json beside this file, and fails with 404 for a match it does not know.
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Backend
{
    public static class BackendApi
    {
        private const string MatchesRoute = "arena/matches/";

        private static readonly string MatchesFile = Path.Combine(AppContext.BaseDirectory, "Backend", "matches.json");

        public static Task<string> Get(string route)
        {
            if (route.StartsWith(MatchesRoute) && int.TryParse(route.Substring(MatchesRoute.Length), out var id))
            {
                using var document = JsonDocument.Parse(File.ReadAllText(MatchesFile));
                foreach (var match in document.RootElement.EnumerateArray())
                {
                    if (match.GetProperty("id").GetInt32() == id)
                    {
                        return Task.FromResult(match.GetRawText());
                    }
                }
            }

            return Task.FromException<string>(new BackendException(404, $"GET {route}: not found"));
        }
    }

    public class BackendException : Exception
    {
        public BackendException(int statusCode, string message) : base($"{statusCode} {message}")
        {
        }
    }
}
