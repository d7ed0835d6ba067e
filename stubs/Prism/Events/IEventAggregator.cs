// Stand-in for Prism.Events.IEventAggregator / EventAggregator (Prism.Core): one instance of each event type.
using System.Collections.Concurrent;

namespace Prism.Events;

public interface IEventAggregator
{
    TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
}

public class EventAggregator : IEventAggregator
{
    private readonly ConcurrentDictionary<Type, EventBase> _events = new();

    public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        => (TEventType)_events.GetOrAdd(typeof(TEventType), _ => new TEventType());
}
