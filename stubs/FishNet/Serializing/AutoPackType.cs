// Stand-in for FishNet.Serializing.AutoPackType (FishNet 3.10): whether numbers are written packed (variable length) or at full size.
namespace FishNet.Serializing
{
    public enum AutoPackType : byte
    {
        Unpacked = 0,
        Packed = 1
    }
}
