// Stand-in for Plugin.LocalNotification.LocalNotificationCenter and INotificationService: the
// phone's notification tray. Shown notifications are recorded (scheduled ones once their time has
// come, repeating ones until cancelled); a tap reported by the phone raises NotificationActionTapped.
using Plugin.LocalNotification.EventArgs;

namespace Plugin.LocalNotification;

public interface INotificationService
{
    event NotificationActionTappedEventHandler NotificationActionTapped;

    Task<bool> Show(NotificationRequest request);

    /// <summary>Stops the notifications' schedules and takes them off the tray.</summary>
    bool Cancel(params int[] notificationIdList);

    /// <summary>Takes the notifications off the tray.</summary>
    bool Clear(params int[] notificationIdList);

    Task<bool> AreNotificationsEnabled(NotificationPermission permission = null);

    /// <summary>Asks the user; the answer is the phone's (see LocalNotificationCenter).</summary>
    Task<bool> RequestNotificationPermission(NotificationPermission permission = null);

    /// <summary>The notifications on the tray now, the latest last.</summary>
    Task<IList<NotificationRequest>> GetDeliveredNotificationList();

    /// <summary>Called by the platform when the user taps a notification.</summary>
    void OnNotificationActionTapped(NotificationActionEventArgs e);
}

public static class LocalNotificationCenter
{
    private static readonly Lazy<INotificationService> Implementation = new(() => new NotificationService());

    public static INotificationService Current => Implementation.Value;

    /// <summary>The phone's state: whether the app may post notifications (off on a fresh install).</summary>
    public static bool NotificationsPermitted { get; set; }

    /// <summary>The phone's state: the user's answer when the app asks for the permission.</summary>
    public static bool UserGrantsPermission { get; set; } = true;

    private sealed class NotificationService : INotificationService
    {
        private readonly object _lock = new();
        private readonly List<NotificationRequest> _scheduled = new();
        private readonly List<NotificationRequest> _tray = new();

        public event NotificationActionTappedEventHandler NotificationActionTapped;

        public Task<bool> Show(NotificationRequest request)
        {
            ArgumentNullException.ThrowIfNull(request);

            if (!NotificationsPermitted)
            {
                return Task.FromResult(false);
            }

            lock (_lock)
            {
                _scheduled.RemoveAll(x => x.NotificationId == request.NotificationId);
                _tray.RemoveAll(x => x.NotificationId == request.NotificationId);
                _scheduled.Add(request);
                Deliver();
            }

            return Task.FromResult(true);
        }

        public bool Cancel(params int[] notificationIdList)
        {
            lock (_lock)
            {
                var removed = _scheduled.RemoveAll(x => notificationIdList.Contains(x.NotificationId));
                removed += _tray.RemoveAll(x => notificationIdList.Contains(x.NotificationId));
                return removed > 0;
            }
        }

        public bool Clear(params int[] notificationIdList)
        {
            lock (_lock)
            {
                Deliver();
                return _tray.RemoveAll(x => notificationIdList.Contains(x.NotificationId)) > 0;
            }
        }

        public Task<bool> AreNotificationsEnabled(NotificationPermission permission = null)
            => Task.FromResult(NotificationsPermitted);

        public Task<bool> RequestNotificationPermission(NotificationPermission permission = null)
        {
            if (!NotificationsPermitted && UserGrantsPermission)
            {
                NotificationsPermitted = true;
            }

            return Task.FromResult(NotificationsPermitted);
        }

        public Task<IList<NotificationRequest>> GetDeliveredNotificationList()
        {
            lock (_lock)
            {
                Deliver();
                return Task.FromResult<IList<NotificationRequest>>(_tray.ToList());
            }
        }

        public void OnNotificationActionTapped(NotificationActionEventArgs e)
        {
            ArgumentNullException.ThrowIfNull(e);

            lock (_lock)
            {
                // A tapped notification leaves the tray (one that repeats comes back at its next time).
                _tray.RemoveAll(x => x.NotificationId == e.Request?.NotificationId);
            }

            NotificationActionTapped?.Invoke(e);
        }

        /// <summary>Puts on the tray what is due; a repeating one stays scheduled for its next time.</summary>
        private void Deliver()
        {
            var now = DateTime.Now;

            foreach (var request in _scheduled.ToList())
            {
                var schedule = request.Schedule ?? new NotificationRequestSchedule();
                var due = schedule.NotifyTime ?? now;

                if (due > now)
                {
                    continue;
                }

                _tray.RemoveAll(x => x.NotificationId == request.NotificationId);
                _tray.Add(request);

                if (schedule.RepeatType == NotificationRepeat.TimeInterval && schedule.NotifyRepeatInterval is { } interval && interval > TimeSpan.Zero)
                {
                    var next = due;

                    while (next <= now)
                    {
                        next += interval;
                    }

                    schedule.NotifyTime = next;
                }
                else
                {
                    _scheduled.Remove(request);
                }
            }
        }
    }
}
