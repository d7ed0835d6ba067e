/*
 * Declares system notifications for ride problems: an unrestored ride, unsent events, a missing
 * location, low battery, battery saver mode and ride termination.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Notifications;

namespace veldeRen.Application.Contracts;

public interface IRideNotificationsService
{
    Task ShowRideIsNotRestoredYetNotificationAsync();

    Task ShowCouldNotSendEventsNotificationAsync();

    Task ShowCouldNotFetchLocationNotificationAsync();

    Task ShowLowBatteryLevelNotificationAsync();

    /// <summary>
    /// Both termination members take the same EnvironmentIntegrityBreakType. This one creates a
    /// message, and the next one shows a notification.
    /// </summary>
    Task CreateRideTerminationMessageAsync(EnvironmentIntegrityBreakType terminationReason);

    Task ShowRideTerminationNotificationAsync(EnvironmentIntegrityBreakType terminationReason);

    Task ShowBatterySaverModeEnabledNotificationAsync();
}
