/*
 * Adds fireball projectile, count, speed, area, buff and three effect IDs to the base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "JackSkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/Jack O'Lantern/JackSkill3Data", order = 203)]
    public class JackSkill3Data : ScriptableBaseSpellData
    {
        [Space]
        public string fireballProjectileID;
        /// <summary>
        /// fireballCount is a plain int with no minimum enforced here.
        /// </summary>
        public int fireballCount;

        [Space]
        public Vector3 launchFireballPositionOffset;

        [Space]
        public int fireballSpeed;
        /// <summary>
        /// fireballAoeRadius is a float while fireballSpeed is an int, so only the radius accepts
        /// fractional values in the Inspector.
        /// </summary>
        public float fireballAoeRadius;

        [Space]
        public string applyBuffId;

        [Space]
        public string muzzleVfxId;
        public string aoeVfxId;
        public string hitVfxId;
    }
}
