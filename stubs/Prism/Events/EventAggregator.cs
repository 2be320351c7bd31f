// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>
    /// Base of the events that an <see cref="IEventAggregator"/> hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event with a payload: Publish hands it to every subscribed action.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            _subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in _subscribers.ToArray())
            {
                subscriber(payload);
            }
        }
    }

    /// <summary>
    /// An event without payload.
    /// </summary>
    public class PubSubEvent : PubSubEvent<object>
    {
        public void Subscribe(Action action)
        {
            Subscribe(_ => action());
        }

        public void Publish()
        {
            Publish(null);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Hands out one event object per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
            {
                existing = new TEventType();
                _events.Add(typeof(TEventType), existing);
            }
            return (TEventType)existing;
        }
    }
}
