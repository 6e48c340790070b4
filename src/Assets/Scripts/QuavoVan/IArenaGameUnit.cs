/*
 * Arena entity that belongs to a team and can report whether it may be targeted.
 */
namespace QuavoVan
{
    public interface IArenaGameUnit : IArenaEntity, IEntityGraphic, IUpdatable
    {
        ArenaTeam Team { get;}
        bool CanBeTargeted();
        void SetTeam(ArenaTeam team);
    }
}
