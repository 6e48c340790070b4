// Stand-in for UnityEngine.CapsuleCollider (Unity engine): a capsule along the local Y axis (Unity's default direction).
namespace UnityEngine
{
    public sealed class CapsuleCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public float radius { get; set; } = 0.5f;

        [field: SerializeField]
        public float height { get; set; } = 2f;

        internal override StandIn.PhysicsShape GetWorldShape()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * MaxAbs(scale.x, scale.z);
            float worldHeight = height * System.Math.Abs(scale.y);
            float halfSegment = System.Math.Max(0f, worldHeight * 0.5f - worldRadius);
            Vector3 worldCenter = transform.TransformPoint(center);
            Vector3 up = transform.rotation * new Vector3(0f, 1f, 0f);
            return StandIn.PhysicsShape.Capsule(worldCenter - up * halfSegment, worldCenter + up * halfSegment, worldRadius);
        }
    }
}
