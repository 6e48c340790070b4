// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer mask and layer lookup by name.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result;
            result.mask = intVal;
            return result;
        }

        public static int NameToLayer(string layerName)
        {
            return StandIn.PhysicsLayers.NameToLayer(layerName);
        }
    }
}
