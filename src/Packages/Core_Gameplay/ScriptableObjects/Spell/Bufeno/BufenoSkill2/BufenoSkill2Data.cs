/*
 * Adds an area radius and two buff IDs, one for knockback and one for shield, to the base spell
 * data as public serialized fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BufenoSkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/Bufeno/BufenoSkill2Data", order = 402)]
    public class BufenoSkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public int aoeRadius;

        [Space]
        public string knockBackBuffId;
        public string shieldBuffId;
    }
}
