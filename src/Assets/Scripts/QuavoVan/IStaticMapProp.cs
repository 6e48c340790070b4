/*
 * Two flags for map props: whether units can walk on them and whether they stop bullets.
 */
namespace QuavoVan
{
    public interface IStaticMapProp
    {
        bool Walkable { get; }
        bool PreventBulletGoThrough { get; }
    }
}
