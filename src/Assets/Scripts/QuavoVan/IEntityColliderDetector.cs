/*
 * Relays Unity collision and trigger callbacks as six events. Each event passes the Unity
 * Collision or Collider together with the detector itself, so one handler can tell which of
 * several detectors fired. CreateCollider builds the collider from an IColliderSize, and
 * GetCollider and GetActor return it and its GameObject.
 */
using UnityEngine;

namespace QuavoVan
{
    public delegate void OnCollision(Collision other, IEntityColliderDetector collisionDetector);

    public delegate void OnTrigger(Collider collider, IEntityColliderDetector collisionDetector);
    
    public interface IEntityColliderDetector
    {
        event OnCollision onCollisionEnter;
        event OnCollision onCollisionStay;
        event OnCollision onCollisionExit;
        event OnTrigger onTriggerEnter;
        event OnTrigger onTriggerStay;
        event OnTrigger onTriggerExit;
        void CreateCollider(IColliderSize colliderSizeData);
        Collider GetCollider();
        GameObject GetActor();
    }
}
