/*
 * Box collider shape given by a center point and a Vector3 size.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IBoxColliderSize : IColliderSize
    {
        Vector3 Center { get; }
        Vector3 Size { get; }
    }
}
