/*
 * Abstract networked factory that builds a spell from a controller name string at a position and
 * rotation.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
  public abstract class ASpellCreator : NetworkBehaviour
  {
    public abstract IArenaSpell CreateSpell(string spellController, Vector3 position, Quaternion rotation);
  }
}
