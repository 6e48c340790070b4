/*
 * Abstract networked factory that builds a buff from a controller name string at a position and
 * rotation.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
  public abstract class ABuffCreator : NetworkBehaviour
  {
    public abstract IArenaBuff CreateBuff(string buffController, Vector3 position, Quaternion rotation);
  }
}
