// Stand-in for FishNet.Managing.Server.KickReason (FishNet 3.10): why the server kicked a client.
namespace FishNet.Managing.Server
{
    public enum KickReason : short
    {
        Unset = 0
    }
}
