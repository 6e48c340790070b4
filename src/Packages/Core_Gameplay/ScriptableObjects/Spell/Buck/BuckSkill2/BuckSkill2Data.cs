/*
 * Adds dash, area, buff and effect settings to the base spell data as public fields that any code
 * holding the asset can read or write.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BuckSkill2Data", menuName = "Arena/CoreGameplay/Config/Spell/Buck/BuckSkill2Data", order = 302)]
    public class BuckSkill2Data : ScriptableBaseSpellData
    {
        [Space]
        public int dashSpeed;
        public SingleUnityLayer dashLayer;

        /// <summary>
        /// maxDashHeight and minDashHeight are separate ints, and nothing here checks that min
        /// stays at or below max.
        /// </summary>
        [Space]
        public int maxDashHeight;
        public int minDashHeight;

        [Space]
        public int aoeRadius;

        [Space]
        public string buffEffectId;

        [Space]
        public int finishAnimationPlayTime;

        [Space]
        public string aoeVfxId;
        public string dashVfxId;
    }
}
