/*
 * Adds settings for a flying tikbomb, its running phase with speed, lifetime and search range, its
 * explosion radius, a buff ID and an explosion effect.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LunaSkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/Luna/LunaSkill2Data", order = 502)]
    public class LunaSkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public string flyTikbombProjectileId;
        public int flyTikbombSpeed;

        [Space]
        public int moveDelay;

        [Space]
        public Vector3 tikbombPositionOffset;

        [Space]
        public int tikbombRunSpeed;
        public int tikbombRunLifeTime;
        /// <summary>
        /// The search range and the explosion radius are separate ints, and this class relates
        /// neither to the other nor to CastRange.
        /// </summary>
        public int tikbombTargetFindRange;

        [Space]
        public int tikbombExplodeRadius;

        [Space]
        public string buffAffectId;

        [Space]
        public string bombExplodeVfxId;
    }
}
