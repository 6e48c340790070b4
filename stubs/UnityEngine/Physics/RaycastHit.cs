// Stand-in for UnityEngine.RaycastHit (Unity engine): what a ray hit: the collider, the point, the surface normal and the distance.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider
        {
            get { return hitCollider; }
        }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }
    }
}
