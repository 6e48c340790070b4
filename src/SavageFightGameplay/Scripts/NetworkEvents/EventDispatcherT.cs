/*
 * Keeps a list of object-taking callbacks per event id. Posting calls that id's callbacks in
 * registration order with the event data.
 */
using System;
using System.Collections.Generic;

namespace QuavoVan
{
    public class EventDispatcherT<TEventId>
    {
        private readonly Dictionary<TEventId, List<Action<object>>> listeners = new Dictionary<TEventId, List<Action<object>>>();

        public void RegisterListener(TEventId id, Action<object> listener)
        {
            if (!listeners.TryGetValue(id, out var eventListeners))
            {
                eventListeners = new List<Action<object>>();
                listeners.Add(id, eventListeners);
            }

            eventListeners.Add(listener);
        }

        public void RemoveListener(TEventId id, Action<object> listener)
        {
            if (listeners.TryGetValue(id, out var eventListeners))
            {
                // Removes the first matching delegate; unknown ids and listeners are ignored.
                eventListeners.Remove(listener);
            }
        }

        public void PostEvent(TEventId id, object data)
        {
            if (!listeners.TryGetValue(id, out var eventListeners))
            {
                return;
            }

            // Looping over a copy lets listeners add or remove during a post; the changes take
            // effect from the next post.
            foreach (var listener in eventListeners.ToArray())
            {
                listener(data);
            }
        }
    }
}
