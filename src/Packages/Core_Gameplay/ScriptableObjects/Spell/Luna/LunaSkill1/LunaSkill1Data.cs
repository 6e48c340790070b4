/*
 * Adds carrot and time-field projectile settings plus an effect buff ID to the base spell data;
 * the carrot has a speed and an offset, and the time field has a lifetime.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LunaSkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/Luna/LunaSkill1Data", order = 501)]
    public class LunaSkill1Data : ScriptableBaseSpellData
    {
        [Space]
        public string carrotProjectileId;
        public Vector3 launchCarrotOffset;
        public int carrotProjectileSpeed;

        [Space]
        public string timeFieldProjectileId;
        public int timeFieldProjectileLifeTime;

        [Space]
        public string effectBuffId;
    }
}
