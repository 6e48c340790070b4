/*
 * Match info that also satisfies IGameData by exposing the inherited id as GameId.
 */
using System;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    [Serializable]
    public class ArenaSoleGameData : ArenaMatchInfo, IGameData
    {
        public int GameId => id;
    }
}
