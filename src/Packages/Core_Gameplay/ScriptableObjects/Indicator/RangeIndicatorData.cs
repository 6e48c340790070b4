/*
 * Indicator config that adds a single range value; ConeRangeIndicatorData and
 * PositionIndicatorData both extend it and carry that range.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "RangeIndicatorData", menuName = "Arena/CoreGameplay/Config/Spell Indicator/RangeIndicatorData")]
    public class RangeIndicatorData : BaseSpellIndicatorData
    {
        [SerializeField] float range;

        public float Range => range;
    }
}
