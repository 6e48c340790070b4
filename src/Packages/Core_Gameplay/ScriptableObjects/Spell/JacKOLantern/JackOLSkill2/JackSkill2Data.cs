/*
 * Adds head projectile flight settings, a neck-return duration, a launch offset and a buff ID to
 * the base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "JackSkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/Jack O'Lantern/JackSkill2Data", order = 202)]
    public class JackSkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public string headProjectileID;
        public int headFlySpeed;
        public int headFlyLifeTime;

        [Space]
        public int goToNeckDuration;

        /// <summary>
        /// No [Space] precedes this field, so it appears in the same Inspector group as
        /// goToNeckDuration.
        /// </summary>
        public Vector3 launchHeadPositionOffset;

        [Space]
        public string applyBuffId;
    }
}
