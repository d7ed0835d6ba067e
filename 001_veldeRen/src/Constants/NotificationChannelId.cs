using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Constants
{
    /// <summary>
    /// Channels local notifications are posted in.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class NotificationChannelId
    {
        /// <summary>
        /// Notifications that need the driver's attention during a ride.
        /// </summary>
        public const int UrgentNotifications = 1;
    }
}
