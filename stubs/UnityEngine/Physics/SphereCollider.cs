// Stand-in for UnityEngine.SphereCollider (Unity engine): a sphere around a local centre.
namespace UnityEngine
{
    /// <summary>
    /// World sphere: radius times the largest absolute lossy-scale axis, as in Unity.
    /// </summary>
    public sealed class SphereCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public float radius { get; set; } = 0.5f;

        internal override StandIn.PhysicsShape GetWorldShape()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * MaxAbs(scale.x, MaxAbs(scale.y, scale.z));
            return StandIn.PhysicsShape.Sphere(transform.TransformPoint(center), worldRadius);
        }
    }
}
