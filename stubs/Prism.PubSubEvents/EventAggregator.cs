// Stand-in for the Prism.PubSubEvents package (not served here): only the members the app calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Hands out one instance per event type.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> m_events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (m_events)
            {
                if (!m_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType();
                    m_events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    /// <summary>Handlers run on the publishing thread, in the order they subscribed.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> m_handlers = new List<Action<TPayload>>();

        /// <summary>
        /// Keeps a strong reference and returns the handler itself, while Prism's Subscribe returns
        /// a SubscriptionToken and by default holds the handler only by a weak reference.
        /// </summary>
        public Action<TPayload> Subscribe(Action<TPayload> action)
        {
            lock (m_handlers)
            {
                m_handlers.Add(action);
            }
            return action;
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (m_handlers)
            {
                m_handlers.Remove(action);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] handlers;
            lock (m_handlers)
            {
                handlers = m_handlers.ToArray();
            }
            foreach (Action<TPayload> handler in handlers)
            {
                handler(payload);
            }
        }
    }
}
