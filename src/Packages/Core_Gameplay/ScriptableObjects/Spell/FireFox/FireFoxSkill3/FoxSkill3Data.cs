/*
 * Adds bomb projectile, area radius, offset, blow effect and speed settings to the base spell
 * data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "FoxSkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/FireFox/FoxSkill3Data", order = 103)]
    public class FoxSkill3Data : ScriptableBaseSpellData
    {
        [Space]
        public float aoeRadius;

        [Space]
        public string bombProjectileID;

        [Space]
        public Vector3 bombPositionOffset;

        [Space]
        public string bombBlowVfxId;
        /// <summary>
        /// The initializer gives new assets a bombSpeed of 1000; an asset that already stores a
        /// value keeps it if the initializer changes.
        /// </summary>
        public int bombSpeed = 1000;
    }
}
