/*
 * Power-up entity data that adds an id and the id of a buff.
 */
namespace QuavoVan
{
    public interface IPowerUpEntityData : IArenaEntityData
    {
        string ID { get; }
        string PowerUpBuffID { get; }
    }
}
