/*
 * Base of the box, sphere and capsule size interfaces; GetColliderType reports which kind of shape
 * an instance is.
 */
namespace QuavoVan
{
    public interface IColliderSize
    {
        ColliderType GetColliderType();
    }
}
