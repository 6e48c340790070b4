/*
 * Holds one static dispatcher for PvpGameplayEventID events, created once and shared by every
 * user.
 */
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class PvpGameplayEventManager
    {
        public static readonly EventDispatcherT<PvpGameplayEventID> pvpGameplayEventDispatcher = new EventDispatcherT<PvpGameplayEventID>();
    }
}
