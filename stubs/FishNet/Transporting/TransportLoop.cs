// Stand-in for FishNet's transport iteration (FishNet 3.10): delivers the queued messages of every live in-process transport on StandIn.Engine.EarlyUpdate, and forgets them on StandIn.Engine.OnReset.
using System.Collections.Generic;

namespace FishNet.Transporting
{
    internal static class TransportLoop
    {
        private static readonly List<LocalTransport> transports = new List<LocalTransport>();

        static TransportLoop()
        {
            StandIn.Engine.EarlyUpdate += Iterate;
            StandIn.Engine.OnReset += Reset;
        }

        /// <summary>Makes sure the engine hooks are installed.</summary>
        internal static void EnsureHooked()
        {
        }

        internal static void Watch(LocalTransport transport)
        {
            if (!transports.Contains(transport))
            {
                transports.Add(transport);
            }
        }

        private static void Iterate()
        {
            foreach (LocalTransport transport in transports.ToArray())
            {
                if (transport == null)
                {
                    transports.Remove(transport);
                    continue;
                }
                transport.Iterate();
            }
        }

        private static void Reset()
        {
            foreach (LocalTransport transport in transports)
            {
                if (!ReferenceEquals(transport, null))
                {
                    transport.Clear();
                }
            }
            transports.Clear();
            InstanceFinder.Reset();
        }
    }
}
