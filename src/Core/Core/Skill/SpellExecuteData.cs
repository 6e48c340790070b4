/*
 * Holds a chosen direction, target and position for a spell.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class SpellExecuteData
    {
        public Vector3 selectedDirection;
        public IArenaEntity selectedTarget;
        public Vector3 selectPosition;
    }
}
