// Stand-in for the namespace UnityEngine.Networking (Unity engine): imported by src but no type of it is used; this makes the namespace exist.
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespacePlaceholder__
    {
    }
}
