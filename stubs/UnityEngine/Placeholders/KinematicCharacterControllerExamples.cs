// Stand-in for the namespace KinematicCharacterController.Examples (Kinematic Character Controller asset, its examples): imported by src but no type of it is used; this makes the namespace exist.
namespace KinematicCharacterController.Examples
{
    internal static class KccExamplesNamespacePlaceholder__
    {
    }
}
