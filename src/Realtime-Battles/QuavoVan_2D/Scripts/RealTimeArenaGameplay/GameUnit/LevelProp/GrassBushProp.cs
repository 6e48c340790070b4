/*
 * A walkable static prop that lets bullets through and whose trigger volume reports entities
 * entering or leaving it. On enter or exit it finds the collider's detector and asks it for its
 * actor. If that actor has a BushVisionHandler, it calls EnterBush or ExitBush. Colliders missing
 * either component are ignored.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class GrassBushProp : MonoBehaviour, IStaticMapProp
    {
        public bool Walkable => true;
        public bool PreventBulletGoThrough => false;
        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out IEntityColliderDetector colliderDetector))
            {
                if (colliderDetector.GetActor().TryGetComponent(out BushVisionHandler bushVisionHandler))
                {
                    bushVisionHandler.EnterBush();
                }
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent(out IEntityColliderDetector colliderDetector))
            {
                if (colliderDetector.GetActor().TryGetComponent(out BushVisionHandler bushVisionHandler))
                {
                    bushVisionHandler.ExitBush();
                }
            }
        }
    }
}
