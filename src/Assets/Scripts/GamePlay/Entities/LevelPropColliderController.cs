/*
 * Manages a level prop's collider through the inherited ColliderDetector. The size, enabled and
 * trigger operations act on the detector's collider. SetColliderSize also rebuilds PropCollider, a
 * second collider of the same concrete type on this GameObject, by copying values across with
 * reflection. No Rigidbody is offered.
 */
using FishNet.Object;
using UnityEngine;
using System.Reflection;

namespace QuavoVan.CoreGameplay
{
    public class LevelPropColliderController : AEntityCollider
    {

        public Collider PropCollider { get; protected set; }

        public override float GetBoundaryRadius()
        {
            if (this.ColliderDetector.GetCollider() == null)
                return 0;

            // The radius is half the bounds diagonal: a 2×2×1 box has a diagonal of sqrt(4+4+1)=3,
            // so it returns 1.5.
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
            if (colliderSize == null)
            {
                Debug.LogWarning("Collider size is null");
                return;
            }

            if (this.ColliderDetector != null)
            {
                this.ColliderDetector.CreateCollider(colliderSize);
            }

            // The copy is refreshed even if no detector exists; CloneCollider then only removes
            // the previous copy.
            CloneCollider();
        }

        protected virtual void CloneCollider()
        {
	        var collider = ColliderDetector?.GetCollider();
	        // The previous copy is destroyed first, so repeated size changes do not pile up extra
	        // colliders on the object.
	        if (PropCollider != null)
	        	Destroy(PropCollider);

            if (collider == null)
                return;

	        var type = collider.GetType(); 
	        PropCollider = gameObject.AddComponent(type) as Collider;

	        foreach (var field in type.GetFields()) 
		        field.SetValue(PropCollider, field.GetValue(collider));
	        // DeclaredOnly limits this to properties of the concrete type, such as a box's size
	        // and center. Inherited Collider properties are skipped, which is why isTrigger is
	        // copied separately below.
	        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		        property.SetValue(PropCollider, property.GetValue(collider));
	        PropCollider.isTrigger = collider.isTrigger;
        }
    }
}
