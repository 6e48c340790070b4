/*
 * Adds frame numbers for the teleport, the appearance and their effects, plus disappear and appear
 * effect IDs, to the base spell data.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "LunaSkill3Data", menuName = "Arena/CoreGameplay/Config/Spell/Luna/LunaSkill3Data", order = 503)]
    public class LunaSkill3Data : ScriptableBaseSpellData
    {
        /// <summary>
        /// These frame values are independent ints, and no ordering between them is enforced here.
        /// </summary>
        [Space]
        public int teleportFrame;

        [Space]
        public int appearFrame;

        [Space]
        public int showDisAppearVfxFrame;
        public string disappearVfxId;

        [Space]
        public int showAppearVfxFrame;
        public string appearVfxId;
    }
}
