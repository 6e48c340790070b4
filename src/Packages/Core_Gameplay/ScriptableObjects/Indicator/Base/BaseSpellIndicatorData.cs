/*
 * Base for spell indicator config assets, exposing a logic controller name and a position offset
 * through ISpellIndicatorData; it has no CreateAssetMenu of its own.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BaseSpellIndicatorData : ScriptableObject, ISpellIndicatorData
    {
        [SerializeField] string logicController;
        [SerializeField] Vector3 positionOffset;

        public string ID => name;
        public string LogicController => logicController;
        public Vector3 PositionOffset => positionOffset;
    }
}
