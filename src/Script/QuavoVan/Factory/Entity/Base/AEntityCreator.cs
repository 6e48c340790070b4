/*
 * Abstract networked factory for characters, projectiles and map props, each chosen by a
 * controller name string and placed at the given position and rotation.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
  public abstract class AEntityCreator : NetworkBehaviour
  {
    public abstract IArenaCharacter CreateCharacter(string characterController, Vector3 position, Quaternion rotation);
    public abstract IArenaProjectile CreateProjectile(string projectileController, Vector3 position, Quaternion rotation);
    public abstract IDynamicMapProp CreateMapProp(string propController, Vector3 position, Quaternion rotation);
  }
}
