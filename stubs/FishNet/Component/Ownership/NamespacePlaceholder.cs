// Stand-in for the namespace FishNet.Component.Ownership (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.Component.Ownership
{
    public static class FishNetOwnershipPlaceholder__
    {
    }
}
