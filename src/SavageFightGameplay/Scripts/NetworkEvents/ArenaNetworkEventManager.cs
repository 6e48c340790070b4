/*
 * One static dispatcher for network events, shared by every caller.
 */
namespace QuavoVan
{
    public static class ArenaNetworkEventManager
    {
        public static readonly EventDispatcherT<NetworkEventID> networkEventDispatcher = new EventDispatcherT<NetworkEventID>();
    }
}
