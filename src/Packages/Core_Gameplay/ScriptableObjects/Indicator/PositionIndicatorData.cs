/*
 * Range indicator config that adds a position size on top of the inherited range and base
 * indicator fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "PositionIndicatorData", menuName = "Arena/CoreGameplay/Config/Spell Indicator/PositionIndicatorData")]
    public class PositionIndicatorData : RangeIndicatorData
    {
        [SerializeField] float positionSize;

        public float PositionSize => positionSize;
    }
}
