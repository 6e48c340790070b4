// Stand-in for the namespace UnityEngine.Rendering (Unity engine): imported by src but no type of it is used; this makes the namespace exist.
namespace UnityEngine.Rendering
{
    internal static class RenderingNamespacePlaceholder__
    {
    }
}
