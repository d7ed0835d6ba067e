// Stand-in for Prism.Events.PubSubEvent and PubSubEvent<TPayload> (Prism.Core).
namespace Prism.Events;

public class PubSubEvent : EventBase
{
    public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

    public SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);
        return InternalSubscribe(_ => action(), threadOption);
    }

    public void Publish() => InternalPublish(null);
}

/// <summary>
/// Unlike Prism's class, this offers no Unsubscribe, Contains, filter or
/// keepSubscriberReferenceAlive subscription overloads.
/// </summary>
public class PubSubEvent<TPayload> : EventBase
{
    public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

    public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);
        return InternalSubscribe(payload => action((TPayload)payload), threadOption);
    }

    public void Publish(TPayload payload) => InternalPublish(payload);
}
