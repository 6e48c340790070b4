// Stand-in for the namespace FishNet.Managing.Scened (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.Managing.Scened
{
    public static class FishNetScenedPlaceholder__
    {
    }
}
