// Stand-in for the namespace FishNet.Demo.AdditiveScenes (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.Demo.AdditiveScenes
{
    public static class FishNetAdditiveScenesPlaceholder__
    {
    }
}
