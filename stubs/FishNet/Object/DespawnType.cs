// Stand-in for FishNet.Object.DespawnType (FishNet 3.10): destroy the despawned object or keep it (disabled) for pooling.
namespace FishNet.Object
{
    public enum DespawnType : byte
    {
        Destroy = 0,
        Pool = 1
    }
}
