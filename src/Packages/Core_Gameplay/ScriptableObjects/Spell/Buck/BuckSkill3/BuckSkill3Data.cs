/*
 * Adds knife projectile, count, recoil and hit effect settings to the base spell data as public
 * serialized fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BuckSkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/Buck/BuckSkill3Data", order = 303)]
    public class BuckSkill3Data : ScriptableBaseSpellData
    {
        [Space]
        public string knifeId;
        public int knifeSpeed;
        public int knifeLifetime;

        /// <summary>
        /// numberOfKnives is a plain int with no minimum enforced, so zero is stored as given.
        /// </summary>
        [Space]
        public int numberOfKnives;

        [Space]
        public float recoil;

        [Space]
        public Vector3 knifePositionOffset;

        [Space]
        public string knifeHitVfxId;
    }
}
