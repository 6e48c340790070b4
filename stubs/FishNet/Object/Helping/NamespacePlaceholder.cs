// Stand-in for the namespace FishNet.Object.Helping (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.Object.Helping
{
    public static class FishNetObjectHelpingPlaceholder__
    {
    }
}
