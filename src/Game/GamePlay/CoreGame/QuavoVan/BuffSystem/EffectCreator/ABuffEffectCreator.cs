/*
 * Base class for inspector-created assets that produce buff effect objects on demand through
 * CreateEffect.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    public abstract class ABuffEffectCreator : ScriptableObject, IArenaBuffEffectCreator
    {
        public abstract IArenaBuffEffect CreateEffect();
    }
}
