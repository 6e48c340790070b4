// Stand-in for the namespace Unity.Mathematics (Unity Mathematics package): imported by src but no type of it is used; this makes the namespace exist.
namespace Unity.Mathematics
{
    internal static class MathematicsNamespacePlaceholder__
    {
    }
}
