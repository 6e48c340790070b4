/*
 * Abstract networked factory for VFX handlers, chosen by controller name; the useNetwork flag is
 * passed through for the subclass to act on.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
  public abstract class AVfxCreator : NetworkBehaviour
  {
    public abstract IArenaVfxHandler CreateVfxHandle(string vfxController, bool useNetwork, Vector3 position, Quaternion rotation);
  }
}
