/*
 * Adds an area radius, bonus and knockback buff IDs, and an area effect to the base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "FoxSkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/FireFox/FoxSkill2Data", order = 102)]
    public class FoxSkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public float aoeRadius;
        public string bonusBuffId;
        public string knockbackBuffId;

        /// <summary>
        /// playAoeFrame is stored independently of the inherited CastTriggerFrame, and nothing here
        /// relates the two.
        /// </summary>
        [Space]
        public int playAoeFrame;
        public string aoeVfxId;
    }
}
