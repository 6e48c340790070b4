/*
 * Moves and rotates a projectile by editing its Unity transform directly. Per-frame moves are
 * scaled by Time.deltaTime. AIWarpPosition and MoveToPosition do nothing here; TiktikBombTransform
 * overrides MoveToPosition.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ProjectileTransform : AEntityTransform
    {
        public override Vector3 Position => transform.position;
        public override Quaternion Rotation => transform.rotation;

        public override Vector3 FaceDirection => transform.forward;

        public override void AIWarpPosition(Vector3 position) { }

        public override Transform GetTransform() => transform;

        public override void MoveDirection(Vector3 direction, float speed)
        {
            // Normalizing leaves only speed to set the step. For example, speed 10 at 0.02 s per
            // frame moves 0.2 units, and a zero direction does not move at all.
            transform.position += direction.normalized * speed * Time.deltaTime;
        }

        public override void MoveToPosition(Vector3 destination, float speed) { }

        public override void RotateTo(Quaternion rotation, float speed)
        {
            // Lerp with t = speed × deltaTime closes a fraction of the remaining turn each frame,
            // easing toward the target. Once t reaches 1 it snaps.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, speed * Time.deltaTime);
        }

        public override void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public override void SetRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }
    }
}
