/*
 * Shows local notifications through the local notification plugin and routes taps on them back to
 * the app. One CreateAsync shows a plain notification under a fixed id, optionally repeating. The
 * other builds a notification from an application message in the selected language and stores the
 * serialized message as returning data. SubscribeOnNotificationTapped deserializes that data and
 * passes it to a callback. A static flag guarded by a lock lets only one tap be handled at a time,
 * and both creation paths stop when notifications are not enabled.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Models.Notifications;
using veldeRen.Domain.Models.Notifications;
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class LocalNotificationsService : ILocalNotificationsService
{
    private readonly ILanguageService _languageService;
    private readonly INotificationsPermissionsService _notificationsPermissionsService;
    private readonly INotificationsHelper _notificationsHelper;
    private readonly ISerializationProvider _serializationProvider;
    /// <summary>
    /// Fixed ids let ClearAllGoBackToApplicationNotifications target these notifications later.
    /// </summary>
    private const int GoBackToAppNotificationId = 12345;
    private const int ForcedGoBackToAppNotificationId = 23456;

    public LocalNotificationsService(
        ILanguageService languageService,
        INotificationsPermissionsService notificationsPermissionsService,
        INotificationsHelper notificationsHelper,
        ISerializationProvider serializationProvider)
    {
        _languageService = languageService;
        _notificationsPermissionsService = notificationsPermissionsService;
        _notificationsHelper = notificationsHelper;
        _serializationProvider = serializationProvider;
    }

    /// <summary>
    /// Always uses GoBackToAppNotificationId. With repeat true the schedule starts now and repeats
    /// every repeatIntervalInMinutes (3 by default); otherwise the request has no schedule.
    /// </summary>
    public async Task CreateAsync(string title, string description, bool repeat = false, int repeatIntervalInMinutes = 3)
    {
        if (await _notificationsPermissionsService.AreEnabledAsync() is false)
        {
            return;
        }

        NotificationRequest notificationRequest = Create(title, description, GoBackToAppNotificationId);

        if (repeat == true)
        {
            notificationRequest.Schedule = new NotificationRequestSchedule()
            {
                RepeatType = NotificationRepeat.TimeInterval,
                NotifyTime = DateTime.Now,
                NotifyRepeatInterval = TimeSpan.FromMinutes(repeatIntervalInMinutes),
            };
        }

        await LocalNotificationCenter.Current.Show(notificationRequest);
    }

    /// <summary>
    /// Title and description fall back to empty when only one translates, and nothing is shown when
    /// neither does. The notification is scheduled three seconds ahead.
    /// </summary>
    public async Task CreateAsync([NotNull] ApplicationMessageDto applicationMessageDto)
    {
        if (await _notificationsPermissionsService.AreEnabledAsync() is false)
        {
            return;
        }

        var title = TryGetLocalizedString(applicationMessageDto.Headers);
        var description = TryGetLocalizedString(applicationMessageDto.Contents);

        if (title is null && description is null)
        {
            return;
        }

        var notificationRequest = new NotificationRequest()
        {
            NotificationId = applicationMessageDto.MessageId.GetHashCode(StringComparison.Ordinal),
            Title = title ?? string.Empty,
            Description = description ?? string.Empty,
            BadgeNumber = 1,
            ReturningData = _serializationProvider.Serialize(applicationMessageDto),
            Schedule = new NotificationRequestSchedule()
            {
                NotifyTime = DateTime.Now.AddSeconds(3),
            },
            Android = GetAndroidOptions(),
        };

        await LocalNotificationCenter.Current.Show(notificationRequest);
    }

    public void SubscribeOnNotificationTapped(Func<ApplicationMessageDto, Task> tapped)
    {
        // The handler shares the static flag, so a tap that arrives while another is being handled
        // is dropped, not queued.
        LocalNotificationCenter.Current.NotificationActionTapped += async (notificationActionEventArgs) =>
        {
            if (TrySetHandlingNotificationTapped() is false)
            {
                return;
            }

            try
            {
                // A notification without returning data, such as one from the plain CreateAsync,
                // is ignored after the flag is taken, and finally still releases the flag.
                if (string.IsNullOrEmpty(notificationActionEventArgs.Request.ReturningData))
                {
                    return;
                }

                var applicationMessageDto = _serializationProvider.Deserialize<ApplicationMessageDto>(
                    notificationActionEventArgs.Request.ReturningData);

                await tapped.Invoke(applicationMessageDto);
            }
            finally
            {
                // Released in finally so an exception in deserialization or in the callback does
                // not block later taps.
                UnsetHandlingNotificationTapped();
            }
        };
    }

    public void ClearAllGoBackToApplicationNotifications()
    {
        // Both plugin calls are made for each fixed id, which covers pending repeats as well as
        // notifications already shown.
        LocalNotificationCenter.Current.Cancel(GoBackToAppNotificationId);
        LocalNotificationCenter.Current.Clear(GoBackToAppNotificationId);
        LocalNotificationCenter.Current.Cancel(ForcedGoBackToAppNotificationId);
        LocalNotificationCenter.Current.Clear(ForcedGoBackToAppNotificationId);
    }

    private AndroidOptions GetAndroidOptions()
    {
        return new AndroidOptions
        {
            IconSmallName = new AndroidIcon("android_notification_icon")
        };
    }

    private static readonly object _lock = new();
    private static bool handlingNotificationTapped = false;

    private static void UnsetHandlingNotificationTapped()
    {
        handlingNotificationTapped = false;
    }

    /// <summary>
    /// The lock makes the test and the set one step, so of two simultaneous taps exactly one gets
    /// true.
    /// </summary>
    private static bool TrySetHandlingNotificationTapped()
    {
        lock (_lock)
        {
            if (handlingNotificationTapped == true)
            {
                return false;
            }

            handlingNotificationTapped = true;
            return true;
        }
    }

    private NotificationRequest Create(string title, string description, int id)
    {
        return new NotificationRequest
        {
            NotificationId = id,
            Title = title,
            Description = description,
            BadgeNumber = 1,
            Android = GetAndroidOptions()
        };
    }

    /// <summary>
    /// Returns null when no language is selected, the content is missing or the helper throws.
    /// CreateAsync therefore treats a failed translation the same as absent text.
    /// </summary>
    private string TryGetLocalizedString(LocalizedContentBase localizedContentBase)
    {
        if (string.IsNullOrEmpty(_languageService?.SelectedLanguage?.Code) ||
            localizedContentBase is null)
        {
            return null;
        }

        try
        {
            return _notificationsHelper.GetLocalizedText(localizedContentBase, _languageService.SelectedLanguage.Code);
        }
        catch
        {
            return null;
        }
    }
}
