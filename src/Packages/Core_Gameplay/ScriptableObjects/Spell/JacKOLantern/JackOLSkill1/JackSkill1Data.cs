/*
 * Adds orbit, neck-return, head projectile and hit effect settings to the base spell data as
 * public serialized fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "JackSkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/Jack O'Lantern/JackSkill1Data", order = 201)]
    public class JackSkill1Data : ScriptableBaseSpellData
    {
        /// <summary>
        /// orbitSpeeds and orbitDistances are separate arrays, and nothing here requires them to be
        /// non-empty or of equal length.
        /// </summary>
        [Space]
        public int[] orbitSpeeds;
        public int[] orbitDistances;

        [Space]
        public int changeOrbitDuration;

        [Space]
        public int goToNeckDuration;

        [Space]
        public string headProjectileID;
        public Vector3 launchHeadPositionOffset;

        [Space]
        public string hitVfxId;
    }
}
