// Stand-in for UnityEngine.Collision (Unity engine): the other side of a collision, passed to OnCollisionEnter/Stay/Exit.
namespace UnityEngine
{
    /// <summary>
    /// Holds only the other collider, object and rigidbody given to its constructor.
    /// </summary>
    public class Collision
    {
        private readonly Collider otherCollider;
        private readonly GameObject otherObject;
        private readonly Rigidbody otherBody;

        internal Collision(Collider other, GameObject otherGameObject, Rigidbody otherRigidbody)
        {
            otherCollider = other;
            otherObject = otherGameObject;
            otherBody = otherRigidbody;
        }

        public Collider collider
        {
            get { return otherCollider; }
        }

        public GameObject gameObject
        {
            get { return otherObject; }
        }

        public Transform transform
        {
            get { return otherObject != null ? otherObject.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return otherBody; }
        }
    }
}
