/*
 * Network event ids for a player disconnecting and for a user action input.
 */
namespace QuavoVan
{
    public enum NetworkEventID
    {
        NetworkPlayerDisconnect,
        UserActionInput
    }
}
