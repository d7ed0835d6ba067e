// Stand-in for Plugin.LocalNotification's request types: what a notification shows and when.
using Plugin.LocalNotification.AndroidOption;

namespace Plugin.LocalNotification
{
    public class NotificationRequest
    {
        /// <summary>A notification shown with the id of an earlier one replaces it.</summary>
        public int NotificationId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public int BadgeNumber { get; set; }

        /// <summary>Handed back when the notification is tapped.</summary>
        public string ReturningData { get; set; }

        public NotificationRequestSchedule Schedule { get; set; } = new();

        public AndroidOptions Android { get; set; } = new();
    }

    public class NotificationRequestSchedule
    {
        /// <summary>When it is shown; null is at once.</summary>
        public DateTime? NotifyTime { get; set; }

        public NotificationRepeat RepeatType { get; set; } = NotificationRepeat.No;

        /// <summary>With <see cref="NotificationRepeat.TimeInterval"/>: shown again after each interval.</summary>
        public TimeSpan? NotifyRepeatInterval { get; set; }
    }

    public enum NotificationRepeat
    {
        No,
        TimeInterval,
    }

    /// <summary>The permission asked for (the Android notification permission).</summary>
    public class NotificationPermission
    {
    }
}

namespace Plugin.LocalNotification.AndroidOption
{
    public class AndroidOptions
    {
        public AndroidIcon IconSmallName { get; set; }
    }

    public class AndroidIcon
    {
        public AndroidIcon(string resourceName)
        {
            ResourceName = resourceName;
        }

        /// <summary>The drawable's name in the app's resources.</summary>
        public string ResourceName { get; }
    }
}
