/*
 * Read-only transform for a hard prop: position, rotation and facing come from this object's
 * Transform. Every move, rotate, set and warp request is accepted and ignored, so the prop stays
 * where it was placed.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HardPropTransformController : MonoBehaviour, IEntityTransform
    {
        #region Transform

        public Vector3 Position => GetTransform().position;
        public Quaternion Rotation => GetTransform().rotation;
        public Vector3 FaceDirection => GetTransform().forward;

        public void AIWarpPosition(Vector3 position)
        {
            
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public void MoveDirection(Vector3 direction, float speed)
        {
        }

        public void MoveToPosition(Vector3 destination, float speed)
        {
        }

        public void RotateTo(Quaternion rotation, float speed)
        {
        }

        public void SetPosition(Vector3 position)
        {
        }

        public void SetRotation(Quaternion rotation)
        {
        }

        #endregion
    }
}
