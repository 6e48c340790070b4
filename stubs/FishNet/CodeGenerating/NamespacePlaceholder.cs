// Stand-in for the namespace FishNet.CodeGenerating (FishNet 3.10): imported by src but no type of it is used; this makes the namespace exist.
namespace FishNet.CodeGenerating
{
    public static class FishNetCodeGeneratingPlaceholder__
    {
    }
}
