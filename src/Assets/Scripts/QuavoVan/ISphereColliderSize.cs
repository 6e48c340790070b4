/*
 * Sphere collider shape given by a center and radius; the capsule interface extends it.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface ISphereColliderSize : IColliderSize
    {
        Vector3 Center { get; }
        float Radius { get; }
    }
}
