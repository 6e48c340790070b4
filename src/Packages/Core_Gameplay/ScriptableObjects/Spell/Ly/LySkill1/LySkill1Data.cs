/*
 * Adds sword projectile flight, return duration and position offset settings to the base spell
 * data as public serialized fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LySkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/Ly/LySkill1Data", order = 601)]
    public class LySkill1Data : ScriptableBaseSpellData
    {
        [Space]
        public string swordProjectileId;
        public int swordFlySpeed;
        public int swordFlyLifeTime;

        [Space]
        public int swordGoBackDuration;

        [Space]
        public Vector3 swordPositionOffset;
    }
}
