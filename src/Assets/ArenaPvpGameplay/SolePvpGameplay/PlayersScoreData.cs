/*
 * Holds per-player kill counts keyed by player id, plus a list of player ids kept in the order
 * they were added.
 */
using System;
using System.Collections.Generic;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    [Serializable]
    public class PlayersScoreData
    {
        public Dictionary<int, int> playerKillCount = new Dictionary<int, int>();
        public List<int> playerPositions = new List<int>();

        public void AddPlayerKill(int playerId)
        {
            // The first kill for an id adds an entry of 1, and later kills increment it; three
            // calls for id 4 leave {4: 3}.
            if (playerKillCount.ContainsKey(playerId))
            {
                playerKillCount[playerId] += 1;
            }
            else
            {
                playerKillCount.Add(playerId, 1);
            }
        }

        public void AddPlayerPosition(int playerId)
        {
            // Ids are appended without any duplicate check, so the list's order is simply the
            // order of the calls.
            playerPositions.Add(playerId);
        }
    }
}
