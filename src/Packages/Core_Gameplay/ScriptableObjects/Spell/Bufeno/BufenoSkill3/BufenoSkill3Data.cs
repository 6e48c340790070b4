/*
 * Adds a speed scale, an acceleration, a dash layer and a self-knockback buff ID to the base spell
 * data as public serialized fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BufenoSkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/Bufeno/BufenoSkill3Data", order = 403)]
    public class BufenoSkill3Data : ScriptableBaseSpellData
    {
        [Space]
        public int maxSpeedScale;
        public int speedAccelerate;

        [Space]
        public SingleUnityLayer dashingLayer;

        [Space]
        public string selfKnockbackBuffId;
    }
}
