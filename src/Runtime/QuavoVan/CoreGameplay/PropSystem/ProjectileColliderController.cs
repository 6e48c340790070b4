/*
 * Collider adapter for projectiles that reads and edits the collider owned by ColliderDetector.
 * GetRigidbody returns null here.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ProjectileColliderController : AEntityCollider
    {
        /// <summary>
        /// The radius is half the diagonal of the world-space bounding box. For example, a 2×2×1
        /// box gives sqrt(9)/2 = 1.5, and no collider gives 0.
        /// </summary>
        public override float GetBoundaryRadius()
        {
            if (ColliderDetector.GetCollider() == null)
                return 0f;
            return ColliderDetector.GetCollider().bounds.size.magnitude / 2;
        }

        public override Rigidbody GetRigidbody()
        {
            return null;
        }

        public override void SetColliderActive(bool value)
        {
            if (ColliderDetector != null && ColliderDetector.GetCollider() != null)
                ColliderDetector.GetCollider().enabled = value;
        }
        public override void SetColliderIsTrigger(bool value)
        {
            if (ColliderDetector != null && ColliderDetector.GetCollider() != null)
                ColliderDetector.GetCollider().isTrigger = value;
        }

        /// <summary>
        /// A null size logs a warning and leaves the collider as it is. Otherwise the detector
        /// builds a new collider from the size.
        /// </summary>
        public override void SetColliderSize(IColliderSize colliderSize)
        {
            if (colliderSize == null)
            {
                Debug.LogWarning("Collider size is null");
                return;
            }

            if (ColliderDetector != null)
                ColliderDetector.CreateCollider(colliderSize);
        }
    }
}
