// Stand-in for Plugin.LocalNotification.EventArgs: what a tap on a notification reports.
namespace Plugin.LocalNotification.EventArgs;

public delegate void NotificationActionTappedEventHandler(NotificationActionEventArgs e);

public class NotificationActionEventArgs : System.EventArgs
{
    /// <summary>The action id of a tap on the notification itself.</summary>
    public const int TapActionId = -1111;

    public int ActionId { get; set; } = TapActionId;

    public NotificationRequest Request { get; set; }
}
