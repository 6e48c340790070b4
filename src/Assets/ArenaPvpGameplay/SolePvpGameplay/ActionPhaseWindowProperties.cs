/*
 * Data the action-phase window reads when opened: the alive count and the hero being controlled.
 */
using deVoid.UIFramework;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    public class ActionPhaseWindowProperties : WindowProperties
    {
        public int petoAlive;
        public ArenaHero controllingHero;
    }
}
