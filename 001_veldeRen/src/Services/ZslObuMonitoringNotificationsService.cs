/*
 * Raises a local notification that monitoring was terminated, with airplane-mode text, only while
 * the app runs in the background; otherwise the call completes without doing anything.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Resources.Localization;

namespace veldeRen.Services;

public class ZslObuMonitoringNotificationsService(
    IBackgroundStatusProvider backgroundStatusProvider,
    ILocalNotificationsService localNotificationsService) : IZslObuMonitoringNotificationsService
{
    public async Task ShowMonitoringTerminationNotificationAsync()
    {
        if (this.ShouldCreateNotification())
        {
            await localNotificationsService.CreateAsync(
                Localization.MonitoringWasTerminated,
                Localization.NotificationAirplaneModeEnabled);
        }
    }

    /// <summary>
    /// Reads the provider's flag at call time.
    /// </summary>
    private bool ShouldCreateNotification() => backgroundStatusProvider.IsRunningInBackground;
}
