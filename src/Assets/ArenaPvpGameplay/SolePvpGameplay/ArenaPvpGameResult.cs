using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    /// <summary>
    /// Defines the game results that shows what happen to the hero after the game is finished
    /// </summary>
    public class ArenaPvpGameResult : IGameResult
    {
        /// <summary>
        /// Outcome value for the hero; this class gives it no fixed range.
        /// </summary>
        public int GameReturn { get; set; }
    }
}
