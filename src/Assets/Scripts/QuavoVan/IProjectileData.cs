/*
 * Projectile entity data; it adds only an ID to IArenaEntityData's members.
 */
namespace QuavoVan
{
    public interface IProjectileData : IArenaEntityData
    {
        string ID { get; }
    }
}
