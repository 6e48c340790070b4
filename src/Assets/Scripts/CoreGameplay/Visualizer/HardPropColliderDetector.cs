/*
 * Detector for a hard prop whose collider is assigned in the inspector; CreateCollider ignores the
 * size data, so the assigned collider stays as configured.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HardPropColliderDetector : AEntityColliderDetector
    {
        [SerializeField] private GameObject actor;
        [SerializeField] private Collider createdCollider;

        #region Collider

        public override void CreateCollider(IColliderSize colliderSizeData)
        {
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
