/*
 * Abstract networked factory that builds equipment from a controller name string at a position and
 * rotation.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
  public abstract class AEquipmentCreator : NetworkBehaviour
  {
    public abstract IEquipment CreateEquipment(string equipmentController, Vector3 position, Quaternion rotation);
  }
}
