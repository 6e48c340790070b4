// Stand-in for FishNet.Transporting.IPAddressType (FishNet 3.10): which address family a bind address belongs to.
namespace FishNet.Transporting
{
    public enum IPAddressType : byte
    {
        IPv4 = 0,
        IPv6 = 1
    }
}
