/*
 * Position and facing of an entity. It is read as position, rotation and face direction, and
 * changed by direct setters, speed-based moves and rotation, or AIWarpPosition. GetTransform
 * exposes the Unity Transform.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IEntityTransform
    {
        Vector3 Position { get; }
        Quaternion Rotation { get; }
        Vector3 FaceDirection { get; }
        Transform GetTransform();
        void RotateTo(Quaternion rotation, float speed);
        void SetPosition(Vector3 position);
        void SetRotation(Quaternion rotation);
        void MoveDirection(Vector3 direction, float speed);
        void MoveToPosition(Vector3 destination, float speed);
        void AIWarpPosition(Vector3 position);
    }
}
