/*
 * FishNet broadcast message that carries one token string between network peers.
 */
using FishNet.Broadcast;

namespace QuavoVan
{
    public struct TokenBroadcast : IBroadcast
    {
        public string token;
    }
}
