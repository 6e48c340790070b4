/*
 * Entity data for map props that adds an id, walkability, bullet blocking and a single Unity
 * layer.
 */
namespace QuavoVan
{
    public interface IMapPropData : IArenaEntityData
    {
        string ID { get; }
        bool Walkable { get; }
        bool PreventBulletGoThrough { get; }
        SingleUnityLayer ObjectLayer { get; }
    }
}
