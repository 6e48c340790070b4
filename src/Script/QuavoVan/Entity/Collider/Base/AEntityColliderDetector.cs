/*
 * Forwards Unity's collision and trigger callbacks on its GameObject to C# events. Each event
 * passes the other collision or collider together with this detector, so one listener can tell
 * several detectors apart. Subclasses build the collider from a size description and return the
 * actor GameObject and the Collider.
 */
using UnityEngine;

namespace QuavoVan
{
    public abstract class AEntityColliderDetector : MonoBehaviour, IEntityColliderDetector
    {
        public event OnCollision onCollisionEnter;
        public event OnCollision onCollisionStay;
        public event OnCollision onCollisionExit;
        public event OnTrigger onTriggerEnter;
        public event OnTrigger onTriggerStay;
        public event OnTrigger onTriggerExit;
        
        public abstract void CreateCollider(IColliderSize colliderSizeData);
        public abstract GameObject GetActor();
        public abstract Collider GetCollider();
        
        /// <summary>
        /// Unity calls these message methods by name. They are virtual so subclasses can extend
        /// them, but an override that skips the base call stops the matching event from firing.
        /// </summary>
        protected virtual void OnCollisionEnter(Collision other)
        {
            onCollisionEnter?.Invoke(other, this);
        }

        protected virtual void OnCollisionExit(Collision other)
        {
            onCollisionExit?.Invoke(other, this);
        }

        protected virtual void OnCollisionStay(Collision other)
        {
            onCollisionStay?.Invoke(other, this);
        }

        /// <summary>
        /// Trigger callbacks receive a Collider while collision callbacks receive a Collision,
        /// which is why the two groups use separate delegate types.
        /// </summary>
        protected virtual void OnTriggerEnter(Collider other)
        {
            onTriggerEnter?.Invoke(other, this);
        }

        protected virtual void OnTriggerStay(Collider other)
        {
            onTriggerStay?.Invoke(other, this);
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            onTriggerExit?.Invoke(other, this);
        }
    }
}
