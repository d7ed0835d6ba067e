// Stand-in for Prism.Events.EventBase, SubscriptionToken and ThreadOption (Prism.Core): the
// subscriptions of one event. Subscribers are held strongly until they unsubscribe.
namespace Prism.Events;

/// <summary>Where a subscriber is called.</summary>
public enum ThreadOption
{
    /// <summary>On the thread that publishes, before Publish returns.</summary>
    PublisherThread,

    /// <summary>On a thread-pool thread.</summary>
    BackgroundThread,
}

/// <summary>Identifies one subscription, for Unsubscribe.</summary>
public sealed class SubscriptionToken
{
}

public abstract class EventBase
{
    private readonly List<(SubscriptionToken Token, Action<object> Action, ThreadOption ThreadOption)> _subscriptions = new();

    public void Unsubscribe(SubscriptionToken token)
    {
        lock (_subscriptions)
        {
            _subscriptions.RemoveAll(x => x.Token == token);
        }
    }

    protected SubscriptionToken InternalSubscribe(Action<object> action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);

        var token = new SubscriptionToken();

        lock (_subscriptions)
        {
            _subscriptions.Add((token, action, threadOption));
        }

        return token;
    }

    protected void InternalPublish(object payload)
    {
        List<(SubscriptionToken Token, Action<object> Action, ThreadOption ThreadOption)> subscriptions;

        lock (_subscriptions)
        {
            subscriptions = _subscriptions.ToList();
        }

        foreach (var subscription in subscriptions)
        {
            if (subscription.ThreadOption == ThreadOption.BackgroundThread)
            {
                var action = subscription.Action;
                Task.Run(() => action(payload));
            }
            else
            {
                subscription.Action(payload);
            }
        }
    }
}
