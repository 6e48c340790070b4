/*
 * Indicator config that adds a range, a ray count and a recoil to the base indicator fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BuckSkill3IndicatorData", menuName = "Arena/CoreGameplay/Config/Spell Indicator/BuckSkill3IndicatorData")]
    public class BuckSkill3IndicatorData : BaseSpellIndicatorData
    {
        [Space]
        [SerializeField] float range;

        [Space]
        [SerializeField] int numberOfRay;
        /// <summary>
        /// recoil is stored as an int, so the Inspector accepts only whole numbers; Recoil widens
        /// it to float implicitly, so 5 reads as 5f.
        /// </summary>
        [SerializeField] int recoil;

        public int NumberOfRay => numberOfRay;
        public float Recoil => recoil;
        public float Range => range;
    }
}
