/*
 * Any implementer exposes one read-only integer outcome through GameReturn.
 */
namespace QuavoVan
{
    public interface IGameResult
    {
        int GameReturn { get; }
    }
}
