/*
 * FishNet broadcast carrying a single pass or fail flag in Passed.
 */
using FishNet.Broadcast;

namespace QuavoVan
{
    public struct ResponseBroadcast : IBroadcast
    {
        public bool Passed;
    }
}
