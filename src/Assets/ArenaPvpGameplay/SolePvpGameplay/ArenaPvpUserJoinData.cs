/*
 * A serializable record of one user's join choices: the user id, a bot flag, and the selected
 * character, skin and weapon. The id and the bot flag are read-only properties, while the
 * selections stay public fields.
 */
using System;
using UnityEngine;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    [Serializable]
    public class ArenaPvpUserJoinData
    {
        [SerializeField]
        int userId;
        public int UserId => userId;

        [Space]
        [SerializeField]
        bool isBot;
        public bool IsBot => isBot;

        [Space]
        public string selectedCharacterId;
        public int selectedSkinId;
        public string selectedWeaponId;

        public ArenaPvpUserJoinData(int userId, bool isBot, string selectedCharacterId, int selectedSkinId, string selectedWeaponId)
        {
            this.userId = userId;
            this.isBot = isBot;
            this.selectedCharacterId = selectedCharacterId;
            this.selectedSkinId = selectedSkinId;
            this.selectedWeaponId = selectedWeaponId;
        }

        public string GetName()
        {
            // For example, userId 7 gives "(Bot) 7" for a bot and "User: 7 hero" for a human
            // player.
            return isBot ? $"(Bot) {userId}" : $"User: {userId} hero";
        }
    }
}
