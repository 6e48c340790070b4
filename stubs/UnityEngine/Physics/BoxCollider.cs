// Stand-in for UnityEngine.BoxCollider (Unity engine): a box of the given size around a local centre, turned with its transform.
namespace UnityEngine
{
    public sealed class BoxCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override StandIn.PhysicsShape GetWorldShape()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) * 0.5f;
            return StandIn.PhysicsShape.Box(transform.TransformPoint(center), transform.rotation, half);
        }
    }
}
