/*
 * Abstract factory that builds a spell indicator from a controller name; it is a plain
 * MonoBehaviour and takes no position.
 */
using UnityEngine;

namespace QuavoVan
{
  public abstract class ASpellIndicatorCreator : MonoBehaviour
  {
    public abstract ISpellIndicator CreateSpellIndicator(string controller);
  }
}
