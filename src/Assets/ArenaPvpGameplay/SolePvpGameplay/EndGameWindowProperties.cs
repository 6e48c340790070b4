/*
 * End-of-match data for the end-game window, which reads only isWin and position.
 */
using deVoid.UIFramework;

namespace QuavoVan.SolePvpGameplay
{
    public class EndGameWindowProperties : WindowProperties
    {
        public string characterId;
        public int characterSkinId;
        public string weaponId;
        public bool isWin;
        public int position;
    }
}
