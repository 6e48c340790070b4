/*
 * Handles collider control for a hard prop by passing every collider operation to the assigned
 * detector; it reports no rigidbody.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HardPropColliderController : MonoBehaviour, IEntityCollider
    {
        [SerializeField] private AEntityColliderDetector colliderDetector;
        public IEntityColliderDetector ColliderDetector => colliderDetector;

        #region Collider

        /// <summary>
        /// Returns half the diagonal of the collider's world bounds: a 2 by 2 by 1 box has a
        /// diagonal of 3 and gives a radius of 1.5. With no collider, it returns 0.
        /// </summary>
        public float GetBoundaryRadius()
        {
            if (ColliderDetector.GetCollider() == null)
            {
                return 0f;
            }

            return ColliderDetector.GetCollider().bounds.size.magnitude / 2f;
        }

        public Rigidbody GetRigidbody()
        {
            return null;
        }

        public void SetColliderActive(bool value)
        {
            if (ColliderDetector != null && ColliderDetector.GetCollider() != null)
            {
                ColliderDetector.GetCollider().enabled = value;
            }
        }

        public void SetColliderIsTrigger(bool value)
        {
            if (ColliderDetector != null && ColliderDetector.GetCollider() != null)
            {
                ColliderDetector.GetCollider().isTrigger = value;
            }
        }

        /// <summary>
        /// A null size is logged and ignored rather than thrown, and the detector decides whether
        /// the size builds anything.
        /// </summary>
        public void SetColliderSize(IColliderSize colliderSize)
        {
            if (colliderSize == null)
            {
                Debug.LogWarning("Collider size is null");
                return;
            }

            if (ColliderDetector != null)
            {
                ColliderDetector.CreateCollider(colliderSize);
            }
        }

        #endregion
    }
}
