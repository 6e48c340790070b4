// Stand-in for Unity's UnitySynchronizationContext: await continuations are queued and run on the frame loop's thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace StandIn
{
    internal sealed class FrameSynchronizationContext : SynchronizationContext
    {
        private readonly object gate = new object();
        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted =
            new Queue<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            // Runs the callback at once on any calling thread; Unity's context does so only on the
            // main thread, otherwise queuing it and blocking until the main thread has run it.
            d(state);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        // Runs the posts queued so far; posts made while running wait for the next drain.
        public void Drain()
        {
            int count;
            lock (gate)
            {
                count = posted.Count;
            }
            for (int i = 0; i < count; i++)
            {
                KeyValuePair<SendOrPostCallback, object> item;
                lock (gate)
                {
                    if (posted.Count == 0)
                    {
                        return;
                    }
                    item = posted.Dequeue();
                }
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }

        public void Clear()
        {
            lock (gate)
            {
                posted.Clear();
            }
        }
    }
}
