/*
 * Manages an entity's physics collider: sizes it from IColliderSize, switches active and trigger
 * modes, and exposes its boundary radius, Rigidbody and detector.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IEntityCollider
    {
        IEntityColliderDetector ColliderDetector { get; }
        float GetBoundaryRadius();
        void SetColliderSize(IColliderSize colliderSize);
        void SetColliderActive(bool value);
        void SetColliderIsTrigger(bool value);
        Rigidbody GetRigidbody();
    }
}
