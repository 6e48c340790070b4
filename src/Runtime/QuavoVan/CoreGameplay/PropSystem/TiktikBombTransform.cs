/*
 * Moves the bomb toward a destination across the ground plane, ignoring height, and stops once it
 * is within about 0.03 units.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class TiktikBombTransform : ProjectileTransform
    {
        public override void MoveToPosition(Vector3 destination, float speed)
        {
            var dir = destination - this.transform.position;
            dir.y = 0f;
            if (dir.sqrMagnitude <= 0.001f) return;
            // Speed is divided by 1000, so speed 500 at 0.02 s per frame moves 0.01 units.
            GetTransform().position += dir.normalized * speed / 1000f * Time.deltaTime;
        }
    }
}
