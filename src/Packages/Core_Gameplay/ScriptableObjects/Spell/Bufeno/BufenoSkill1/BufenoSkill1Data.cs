/*
 * Adds a box-shaped area, given as a size and an offset, plus a buff ID and an area effect ID, to
 * the base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BufenoSkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/Bufeno/BufenoSkill1Data", order = 401)]
    public class BufenoSkill1Data : ScriptableBaseSpellData
    {
        [Space]
        public Vector3 aoeSize;
        public Vector3 aoeOffset;

        [Space]
        public string buffEffectId;

        [Space]
        public string aoeVfxId;
    }
}
