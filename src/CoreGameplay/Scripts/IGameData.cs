/*
 * Exposes only a read-only integer GameId.
 */
namespace QuavoVan
{
    public interface IGameData
    {
        int GameId { get; }
    }
}
