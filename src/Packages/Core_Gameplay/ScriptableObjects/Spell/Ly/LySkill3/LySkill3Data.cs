/*
 * Adds attack speed, damage, move speed and duration bonuses to the base spell data, each with a
 * field initializer.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LySkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/Ly/LySkill3Data", order = 603)]
    public class LySkill3Data : ScriptableBaseSpellData
    {
        [Space]
        public float bonusAttackSpeed = 1f;

        [Space]
        public int bonusAttackFlatDamage = 100;
        public int bonusAttackPercentDamage = 150;

        [Space]
        public int bonusMoveSpeedPercent = 50;

        /// <summary>
        /// Initializers only seed newly created assets; an existing asset keeps its stored values,
        /// such as 1000 and 7000, if these defaults change.
        /// </summary>
        [Space]
        public int killBonusDuration = 1000;
        public int maxBonusDuration = 7000;
    }
}
