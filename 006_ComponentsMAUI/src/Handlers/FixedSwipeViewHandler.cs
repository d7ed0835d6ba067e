/*
 * Closes other open swipe views when one starts swiping, for FixedSwipeView instances whose
 * AutoClose is true. Each such handler subscribes itself to a static MessagingCenter message and
 * to its view's SwipeStarted and SwipeEnded events. Starting a swipe broadcasts the message, and
 * every other subscribed handler closes its own view unless that view is the sender or is in the
 * middle of its own swipe. Setup runs on connect and when AutoClose maps to true, and teardown
 * runs on disconnect and when it maps to false.
 */
namespace Components.MAUI.Handlers;

public class FixedSwipeViewHandler : Microsoft.Maui.Handlers.SwipeViewHandler
{
    private const string AutoClosingRequest = nameof(AutoClosingRequest);

    /// <summary>
    /// Extends the base SwipeView mapper, so all base mappings still apply and a change to
    /// AutoClose also reaches MapAutoClose.
    /// </summary>
    private static readonly Microsoft.Maui.IPropertyMapper<Controls.FixedSwipeView, FixedSwipeViewHandler> CustomMapper =
        new Microsoft.Maui.PropertyMapper<Controls.FixedSwipeView, FixedSwipeViewHandler>(Mapper)
        {
            [nameof(Controls.FixedSwipeView.AutoClose)] = MapAutoClose
        };

    public FixedSwipeViewHandler() : base(CustomMapper)
    {
    }

    /// <summary>
    /// True between this view's own SwipeStarted and SwipeEnded, so a broadcast arriving during
    /// that swipe does not close this view.
    /// </summary>
    private bool IsInTheMiddleOfSwiping { get; set; }

    protected override void ConnectHandler(
        Microsoft.Maui.Platform.MauiSwipeView platformView)
    {
        SetUpAutoCloseMode();

        base.ConnectHandler(platformView);
    }

    protected override void DisconnectHandler(
        Microsoft.Maui.Platform.MauiSwipeView platformView)
    {
        SetDownAutoCloseMode();

        base.DisconnectHandler(platformView);
    }

    private void SetUpAutoCloseMode()
    {
        if (VirtualView is not Controls.FixedSwipeView { AutoClose: true } swipeView)
        {
            return;
        }

        // Unsubscribing first keeps setup repeatable, since it can run from both ConnectHandler
        // and MapAutoClose and a second Subscribe would deliver each message twice.
        Microsoft.Maui.Controls.MessagingCenter.Unsubscribe<FixedSwipeViewHandler>(this,
            AutoClosingRequest);
        Microsoft.Maui.Controls.MessagingCenter.Subscribe<FixedSwipeViewHandler>(this,
            AutoClosingRequest, OnMessageReceive);

        // The same remove-then-add order leaves exactly one delegate attached to each event.
        swipeView.SwipeStarted -= OnSwipeStarted;
        swipeView.SwipeEnded -= OnSwipeEnded;
        swipeView.SwipeStarted += OnSwipeStarted;
        swipeView.SwipeEnded += OnSwipeEnded;
    }

    private void SetDownAutoCloseMode()
    {
        // Teardown runs whatever the AutoClose value is, so switching it off removes a
        // subscription made earlier.
        if (VirtualView is not Controls.FixedSwipeView swipeView)
        {
            return;
        }

        Microsoft.Maui.Controls.MessagingCenter.Unsubscribe<FixedSwipeViewHandler>(this,
            AutoClosingRequest);

        swipeView.SwipeStarted -= OnSwipeStarted;
        swipeView.SwipeEnded -= OnSwipeEnded;
    }

    private static void MapAutoClose(Microsoft.Maui.Handlers.ISwipeViewHandler handler,
        Microsoft.Maui.ISwipeView swipeView)
    {
        var fixedHandler = handler as FixedSwipeViewHandler;

        if (swipeView is Controls.FixedSwipeView { AutoClose: true })
        {
            fixedHandler?.SetUpAutoCloseMode();
        }
        else
        {
            fixedHandler?.SetDownAutoCloseMode();
        }
    }

    private void OnSwipeStarted(object? sender, EventArgs args)
    {
        IsInTheMiddleOfSwiping = true;

        if (sender is not Controls.FixedSwipeView { Handler: FixedSwipeViewHandler handler })
        {
            return;
        }

        // The sender also receives its own message, and OnMessageReceive skips it by comparing
        // views.
        Microsoft.Maui.Controls.MessagingCenter.Send(handler, AutoClosingRequest);
    }

    private void OnSwipeEnded(object? sender, EventArgs args) =>
        IsInTheMiddleOfSwiping = false;

    private void OnMessageReceive(FixedSwipeViewHandler sender)
    {
        var senderSwipeView = sender.VirtualView as Controls.FixedSwipeView;
        var currentSwipeView = VirtualView as Controls.FixedSwipeView;

        // Example: rows A and B are open and the user starts swiping A; B's handler sees a
        // different view and no swipe of its own, so B closes, while A's handler sees its own view
        // and does nothing.
        if (senderSwipeView != currentSwipeView && !IsInTheMiddleOfSwiping)
        {
            currentSwipeView?.Close();
        }
    }
}
