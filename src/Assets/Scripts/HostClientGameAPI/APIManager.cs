using System.Text.Json;
using System.Threading.Tasks;
using Backend;

namespace QuavoVan
{
    public static class APIManager
    {
        public static readonly APIData Data = new APIData();
    }

    public class APIData
    {
        public readonly ArenaViewModel ArenaViewModel = new ArenaViewModel();
    }

    public class ArenaRoomConnectData
    {
        public string gameId;
        public string host;
        public int port;
    }

    public class ArenaViewModel
    {
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        public ArenaRoomConnectData roomConnectData = new ArenaRoomConnectData();

        public async Task<ArenaMatchInfo> GetMatchInfo(int id)
        {
            var json = await BackendApi.Get($"arena/matches/{id}");
            return JsonSerializer.Deserialize<ArenaMatchInfo>(json, jsonOptions);
        }
    }
}
