/*
 * Routes a power-up's collider operations straight to the ColliderDetector's collider. Unlike the
 * level prop version, SetColliderSize only asks the detector to build a collider and keeps no
 * reflected copy on the object.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{

    public class PowerUpColliderController : AEntityCollider
    {

        public override float GetBoundaryRadius()
        {
            if (this.ColliderDetector.GetCollider() == null)
                return 0;

            // This is half the bounds diagonal; a 1×1×1 box gives sqrt(3)/2, about 0.87.
            return this.ColliderDetector.GetCollider().bounds.size.magnitude / 2;
        }

        public override Rigidbody GetRigidbody()
        {
            return null;
        }

        public override void SetColliderActive(bool value)
        {
            if (this.ColliderDetector != null && this.ColliderDetector.GetCollider() != null)
            {
                this.ColliderDetector.GetCollider().enabled = value;
            }
        }

        public override void SetColliderIsTrigger(bool value)
        {
            if (this.ColliderDetector != null && this.ColliderDetector.GetCollider() != null)
            {
                this.ColliderDetector.GetCollider().isTrigger = value;
            }
        }

        public override void SetColliderSize(IColliderSize colliderSize)
        {
            // A null size logs a warning and leaves any existing collider as it was.
            if (colliderSize == null)
            {
                Debug.LogWarning("Collider size is null");
                return;
            }

            if (this.ColliderDetector != null)
            {
                this.ColliderDetector.CreateCollider(colliderSize);
            }
        }
    }
}
