/*
 * Keeps a hero's trigger collider, which the detector builds, in step with its
 * CharacterController.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HeroColliderController : AEntityCollider
    {
        [SerializeField] private CharacterController characterController;
        [SerializeField] private Rigidbody rigidbody;

        #region Collider

        public override float GetBoundaryRadius()
        {
            return characterController.radius;
        }

        public override Rigidbody GetRigidbody()
        {
            return rigidbody;
        }

        /// <summary>
        /// Toggles the trigger collider when one exists and always toggles the CharacterController;
        /// disabling the controller also stops it from colliding.
        /// </summary>
        public override void SetColliderActive(bool value)
        {
            if(ColliderDetector != null && ColliderDetector.GetCollider() != null)
            {
                ColliderDetector.GetCollider().enabled = value;
            }
            
            characterController.enabled = value;
        }

        /// <summary>
        /// Only the detector's collider changes, because the CharacterController has no trigger
        /// setting.
        /// </summary>
        public override void SetColliderIsTrigger(bool value)
        {
            if (ColliderDetector != null && ColliderDetector.GetCollider() != null)
            {
                ColliderDetector.GetCollider().isTrigger = value;
            }
        }

        /// <summary>
        /// Unlike the prop version, bad input throws here: a null size, or size data that does not
        /// implement IHeroColliderSize. The same data sizes both the trigger collider and the
        /// controller's center, radius and height, so the two shapes match.
        /// </summary>
        public override void SetColliderSize(IColliderSize colliderSize)
        {
            if (colliderSize == null) 
            { 
                throw new System.NullReferenceException("Collider size is null"); 
            }

            if (colliderSize is not IHeroColliderSize heroColliderSize)
            {
                throw new System.ArgumentException("collider size for hero must be " + nameof(IHeroColliderSize));
            }

            if (ColliderDetector != null)
            {
                ColliderDetector.CreateCollider(colliderSize);
            }

            characterController.center = heroColliderSize.Center;
            characterController.radius = heroColliderSize.Radius;
            characterController.height = heroColliderSize.Height;
        }

        #endregion
    }
}
