// Stand-in for the namespace UnityEngine.Serialization (Unity engine): imported by src but no type of it is used; this makes the namespace exist.
namespace UnityEngine.Serialization
{
    internal static class SerializationNamespacePlaceholder__
    {
    }
}
