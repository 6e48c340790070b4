/*
 * Builds one trigger collider on this object from size data, replacing any earlier one, and
 * exposes it, along with the actor set in the inspector, for other code to query.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ColliderDetector : AEntityColliderDetector
    {
        [SerializeField] private GameObject actor;
        
        /// <summary>
        /// The only collider this component owns; CreateCollider destroys it before adding the next
        /// one, so colliders do not pile up.
        /// </summary>
        private Collider createdCollider;

        #region Collider

        /// <summary>
        /// The data's GetColliderType picks the builder. The data must also implement the matching
        /// size interface, because the as cast yields null otherwise and the builder's property
        /// reads then throw. For an unlisted type, the old collider is still destroyed and no new
        /// one is added.
        /// </summary>
        public override void CreateCollider(IColliderSize colliderSizeData)
        {
            if (createdCollider != null)
            {
                Destroy(createdCollider); // clear before create
            }

            switch (colliderSizeData.GetColliderType())
            {
                case ColliderType.Sphere: CreateSphereCollider(colliderSizeData as ISphereColliderSize); break;
                case ColliderType.Box: CreateBoxCollider(colliderSizeData as IBoxColliderSize); break;
                case ColliderType.Capsule: CreateCapsuleCollider(colliderSizeData as ICapsuleColliderSize); break;
                default: return;
            }
        }

        /// <summary>
        /// Every collider is added as a trigger, so it reports overlaps without blocking movement.
        /// </summary>
        protected virtual void CreateSphereCollider(ISphereColliderSize colliderSize)
        {
            var sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            createdCollider = sphereCollider;
            sphereCollider.center = colliderSize.Center;
            sphereCollider.radius = colliderSize.Radius;
        }

        protected virtual void CreateBoxCollider(IBoxColliderSize colliderSize)
        {
            var boxCollider = gameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            createdCollider = boxCollider;
            boxCollider.center = colliderSize.Center;
            boxCollider.size = colliderSize.Size;
        }

        protected virtual void CreateCapsuleCollider(ICapsuleColliderSize colliderSize)
        {
            var capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
            capsuleCollider.isTrigger = true;
            createdCollider = capsuleCollider;
            capsuleCollider.center = colliderSize.Center;
            capsuleCollider.radius = colliderSize.Radius;
            capsuleCollider.height = colliderSize.Height;
        }

        public override GameObject GetActor()
        {
            return actor;
        }

        public override Collider GetCollider()
        {
            return createdCollider;
        }

        #endregion
    }
}
