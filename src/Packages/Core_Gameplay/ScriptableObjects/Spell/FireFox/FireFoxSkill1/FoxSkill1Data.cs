/*
 * Adds dash settings, a trail projectile with its lifetime and spacing, and a burn buff ID to the
 * base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "FoxSkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/FireFox/FoxSkill1Data", order = 101)]
    public class FoxSkill1Data : ScriptableBaseSpellData
    {
        [Space]
        public int dashSpeed;
        public SingleUnityLayer dashLayer;

        [Space]
        public string trailProjectileID;
        public int trailLifeTime;
        /// <summary>
        /// distancePerTrail is a plain int with no minimum enforced here, so zero is stored as
        /// given.
        /// </summary>
        public int distancePerTrail;

        [Space]
        public string burnBuffID;
    }
}
