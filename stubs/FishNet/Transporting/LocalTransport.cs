// Stand-in for a FishNet transport (FishNet 3.10): the in-process transport of host mode; what is sent during a frame is delivered at the start of the next one (StandIn.Engine.EarlyUpdate).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FishNet.Transporting
{
    internal sealed class LocalTransport : Transport
    {
        private readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>Queues a delivery to run at the start of the next frame.</summary>
        internal void Send(Action delivery)
        {
            pending.Enqueue(delivery);
            TransportLoop.Watch(this);
        }

        /// <summary>Runs the deliveries queued before this call; those queued while running wait for the next frame.</summary>
        internal void Iterate()
        {
            int count = pending.Count;
            for (int i = 0; i < count && pending.Count > 0; i++)
            {
                Action delivery = pending.Dequeue();
                try
                {
                    delivery();
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }

        internal void Clear()
        {
            pending.Clear();
        }
    }
}
