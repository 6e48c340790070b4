// Stand-in for UnityEngine.Collider (Unity engine): base of the collider shapes; enabled, isTrigger, world bounds, ray test.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static long nextPhysicsId;

        // Creation order: gives contact pairs a stable order.
        internal readonly long PhysicsId = ++nextPhysicsId;

        [field: SerializeField]
        public bool enabled { get; set; } = true;

        [field: SerializeField]
        public bool isTrigger { get; set; }

        // World bounding box; empty when the collider is disabled or its object inactive (as in Unity).
        public Bounds bounds
        {
            get
            {
                if (!IsActiveInWorld)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                return GetWorldShape().GetBounds();
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!IsActiveInWorld)
            {
                return false;
            }
            if (!GetWorldShape().Raycast(ray.origin, ray.direction, maxDistance, out float distance, out Vector3 normal))
            {
                return false;
            }
            hitInfo = new RaycastHit(this, ray.origin + ray.direction.normalized * distance, normal, distance);
            return true;
        }

        // The Rigidbody on this object or its nearest parent that has one (Unity's attachedRigidbody).
        internal Rigidbody AttachedRigidbody
        {
            get
            {
                Transform current = transform;
                while (current != null)
                {
                    Rigidbody body = current.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                    current = current.parent;
                }
                return null;
            }
        }

        // Enabled, on a live object that is active in the hierarchy.
        internal bool IsActiveInWorld
        {
            get
            {
                if (this == null || !enabled)
                {
                    return false;
                }
                GameObject go = gameObject;
                return go != null && go.activeInHierarchy;
            }
        }

        // The collider's shape in world space (position, rotation and lossy scale of its transform).
        internal virtual StandIn.PhysicsShape GetWorldShape()
        {
            return StandIn.PhysicsShape.Sphere(transform.position, 0f);
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }
}
