/*
 * Capsule shape that inherits the sphere's center and radius and adds a float height.
 */
namespace QuavoVan
{
    public interface ICapsuleColliderSize : ISphereColliderSize
    {
        float Height { get; }
    }
}
