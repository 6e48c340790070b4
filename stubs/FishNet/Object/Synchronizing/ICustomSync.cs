// Stand-in for FishNet.Object.Synchronizing.ICustomSync (FishNet 3.10): a custom SyncBase type names the value type it serializes.
namespace FishNet.Object.Synchronizing
{
    public interface ICustomSync
    {
        object GetSerializedType();
    }
}
