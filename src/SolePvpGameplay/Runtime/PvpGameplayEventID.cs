/*
 * PvP gameplay event ids for opening and closing windows and for two UI updates.
 */
namespace QuavoVan.SolePvpGameplay
{
    public enum PvpGameplayEventID
    {
        OpenWindow,
        CloseWindow,
        UIPetoAliveCountUpdate,
        UIShowKillLog
    }
}
