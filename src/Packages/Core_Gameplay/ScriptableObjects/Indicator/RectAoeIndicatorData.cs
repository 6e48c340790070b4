/*
 * Indicator config for a rectangular area that adds a Vector3 size; it derives from the base
 * directly, not from RangeIndicatorData, so it has no range.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "RectAoeIndicatorData", menuName = "Arena/CoreGameplay/Config/Spell Indicator/RectAoeIndicatorData")]
    public class RectAoeIndicatorData : BaseSpellIndicatorData
    {
        [SerializeField] Vector3 rectSize;

        public Vector3 RectSize => rectSize;
    }
}
