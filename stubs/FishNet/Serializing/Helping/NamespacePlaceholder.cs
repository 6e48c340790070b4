// Stand-in for the namespace FishNet.Serializing.Helping (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.Serializing.Helping
{
    public static class FishNetSerializingHelpingPlaceholder__
    {
    }
}
