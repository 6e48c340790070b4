/*
 * Data for the start-game window, all set by the constructor; the window reads only
 * startCountdown, to seed its timer.
 */
using deVoid.UIFramework;

namespace QuavoVan.SolePvpGameplay
{
    public class StartGameWindowProperties : WindowProperties
    {
        public float startCountdown;
        public int currentPlayerId;
        public IGameData gameData;

        public StartGameWindowProperties(float startCountdown, int currentPlayerId, IGameData gameData)
        {
            this.startCountdown = startCountdown;
            this.currentPlayerId = currentPlayerId;
            this.gameData = gameData;
        }
    }
}
