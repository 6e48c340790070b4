// Stand-in for UnityEngine.Camera (Unity engine): a camera component; it renders nothing and projects as the identity.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
    }
}
