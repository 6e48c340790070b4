// Stand-in for UnityEngine.Rigidbody (Unity engine): marks a physics body; no dynamics are simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [field: SerializeField]
        public bool isKinematic { get; set; }
    }
}
