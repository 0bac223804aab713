// Stand-in for the Weiz.EventBus library: only the members this project calls.
using System;
using System.Collections.Generic;
using Weiz.EventBus.Events;

namespace Weiz.EventBus.Core
{
    // An in-process bus: subscribers are kept per event type.
    public class EventBus
    {
        public static EventBus Instance { get; } = new EventBus();

        readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        public void Subscribe<TEvent>(Action<TEvent> handler) where TEvent : IEvent
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(typeof(TEvent), out var list))
                    handlers[typeof(TEvent)] = list = new List<Delegate>();
                list.Add(handler);
            }
        }

        // Calls each subscriber of TEvent, then the callback with success, or with the first
        // exception a subscriber throws (the rest are then skipped).
        public void Publish<TEvent>(TEvent evnt, Action<TEvent, bool, Exception> callback) where TEvent : IEvent
        {
            Delegate[] list;
            lock (handlers)
                list = handlers.TryGetValue(typeof(TEvent), out var l) ? l.ToArray() : new Delegate[0];
            try
            {
                foreach (Action<TEvent> h in list)
                    h(evnt);
            }
            catch (Exception ex)
            {
                callback?.Invoke(evnt, false, ex);
                return;
            }
            callback?.Invoke(evnt, true, null);
        }
    }
}
