// Stand-in for FishNet.Broadcast.IBroadcast (FishNet 3.10): marker for structs sent with ServerManager/ClientManager.Broadcast.
namespace FishNet.Broadcast
{
    public interface IBroadcast
    {
    }
}
