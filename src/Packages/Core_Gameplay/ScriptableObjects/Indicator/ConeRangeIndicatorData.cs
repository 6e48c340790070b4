/*
 * Range indicator config that adds a cone angle and inherits Range, LogicController and
 * PositionOffset.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ConeRangeIndicatorData", menuName = "Arena/CoreGameplay/Config/Spell Indicator/ConeRangeIndicatorData")]
    public class ConeRangeIndicatorData : RangeIndicatorData
    {
        [SerializeField] float coneAngle;

        public float ConeAngle => coneAngle;
    }
}
