/*
 * Abstract networked collider wrapper. It exposes an AEntityColliderDetector assigned in the
 * Inspector through the IEntityColliderDetector interface, and leaves enabling, trigger mode,
 * sizing, rigidbody access and boundary radius to subclasses.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public abstract class AEntityCollider : NetworkBehaviour, IEntityCollider
    {
        /// <summary>
        /// Set in the Inspector; if left unassigned, ColliderDetector returns null.
        /// </summary>
        [SerializeField]
        private AEntityColliderDetector colliderDetector;
        public IEntityColliderDetector ColliderDetector => colliderDetector;
        
        public abstract void SetColliderActive(bool value);

        public abstract void SetColliderIsTrigger(bool value);

        public abstract void SetColliderSize(IColliderSize colliderSize);

        public abstract Rigidbody GetRigidbody();
        public abstract float GetBoundaryRadius();
    }
}
