/*
 * Adds a virtual HP percent and a shield effect ID to the base spell data; the percent is an int
 * with no range check here.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LySkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/Ly/LySkill2Data", order = 602)]
    public class LySkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public int virtualHpPercent;

        [Space]
        public string vfxShieldId;
    }
}
