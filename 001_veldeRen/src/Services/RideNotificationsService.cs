using veldeRen.Constants;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.NotificationHistory.Commands.Add;
using veldeRen.Domain.Enums;
using veldeRen.Resources.Localization;
using MediatR;

namespace veldeRen.Services;

/// <summary>
///     Represents service allowing to show notifications communicating about various events
///     occurred during an active ride.
/// </summary>
public class RideNotificationsService : IRideNotificationsService
{
    private readonly IBackgroundStatusProvider _backgroundStatusProvider;
    private readonly ILocalNotificationsService _localNotificationsService;
    private readonly IMediator _mediator;
    private readonly INotificationsHelper _notificationsHelper;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RideNotificationsService" /> class.
    /// </summary>
    /// <param name="backgroundStatusProvider">Allows to check if application runs in background.</param>
    /// <param name="localNotificationsService">Allows to show local notifications for mobile devices.</param>
    /// <param name="mediator">Allows to send requests to the application's use cases.</param>
    /// <param name="notificationsHelper">Allows to create notification content.</param>
    public RideNotificationsService(IBackgroundStatusProvider backgroundStatusProvider,
        ILocalNotificationsService localNotificationsService,
        IMediator mediator,
        INotificationsHelper notificationsHelper)
    {
        _backgroundStatusProvider = backgroundStatusProvider;
        _localNotificationsService = localNotificationsService;
        _mediator = mediator;
        _notificationsHelper = notificationsHelper;
    }

    /// <summary>
    ///     Shows notification that the ride has not been restored yet.
    /// </summary>
    /// <returns>Task that represents asynchronous operation.</returns>
    public async Task ShowRideIsNotRestoredYetNotificationAsync()
    {
        // Shown regardless of background state, unlike the other ride notifications here.
        await _localNotificationsService.CreateAsync(
            Localization.Error,
            Localization.IssueWithBillingRideGoBackToApp,
            false,
            NotificationChannelId.UrgentNotifications);
    }

    /// <summary>
    /// Notifies only when the app is in the background, so no system notification appears while the
    /// app is in the foreground.
    /// </summary>
    public async Task ShowCouldNotSendEventsNotificationAsync()
    {
        if (IsInBackground())
        {
            await _localNotificationsService.CreateAsync(
                Localization.SendDataIssue,
                Localization.IssueWithSendingData,
                false,
                NotificationChannelId.UrgentNotifications);
        }
    }

    /// <summary>
    ///     Shows notification about failure to fetch the current location.
    /// </summary>
    /// <returns>Task that represents asynchronous operation.</returns>
    public async Task ShowCouldNotFetchLocationNotificationAsync()
    {
        if (IsInBackground())
        {
            await _localNotificationsService.CreateAsync(
                Localization.IssueWithFetchingLocation,
                Localization.ApplicationCouldNotFetchCurrentLocation,
                false,
                NotificationChannelId.UrgentNotifications);
        }
    }

    /// <summary>
    ///     Shows notification about low battery level state.
    /// </summary>
    /// <returns>Task that represents asynchronous operation.</returns>
    public async Task ShowLowBatteryLevelNotificationAsync()
    {
        if (IsInBackground())
        {
            await _localNotificationsService.CreateAsync(
                Localization.LowBattery,
                Localization.ConnectPhoneToChargerNotification,
                false,
                NotificationChannelId.UrgentNotifications);
        }
    }

    /// <summary>
    ///     Creates ride termination message based on the provided reason.
    /// </summary>
    /// <param name="terminationReason">Reason for the ride termination.</param>
    /// <returns>Task that represents asynchronous operations.</returns>
    public async Task CreateRideTerminationMessageAsync(EnvironmentIntegrityBreakType terminationReason)
    {
        // Any reason without its own text gets a generic security-issue description.
        string notificationDescription = terminationReason switch
        {
            EnvironmentIntegrityBreakType.AirplaneMode => _notificationsHelper.CreateLocalizedNotification(
                Localization.ResourceManager,
                "NotificationAirplaneModeEnabled",
                "AirplaneModeRideTermination"),
            EnvironmentIntegrityBreakType.LocationProviderTurned => _notificationsHelper.CreateLocalizedNotification(
                Localization.ResourceManager,
                "LocationServicesDisabled",
                "RideTerminatedDueToLocalizationPermissionsDisabled"),
            EnvironmentIntegrityBreakType.ApplicationRemovedFromBackgroundActivities => _notificationsHelper.CreateLocalizedNotification(
                Localization.ResourceManager,
                "Error",
                "NotificationBackgroundFetchDisabled"),
            _ => _notificationsHelper.CreateLocalizedNotification(
                Localization.ResourceManager,
                "Error",
                "SystemSecurityIssueDetectedDescription")
        };

        // Stores the termination in notification history rather than showing a system
        // notification.
        await _mediator.Send(new AddNotificationHistoryCommand(
            NotificationType.RideTermination,
            string.Empty,
            string.Empty,
            notificationDescription,
            string.Empty,
            string.Empty,
            true));
    }

    /// <summary>
    ///     Shows ride termination notification.
    /// </summary>
    /// <param name="terminationReason">Reason for the ride termination.</param>
    /// <returns>Task that represents asynchronous operation.</returns>
    public async Task ShowRideTerminationNotificationAsync(EnvironmentIntegrityBreakType terminationReason)
    {
        if (IsInBackground())
        {
            // Reasons not listed in the mapping below produce no notification at all.
            string? notificationDescription = GetTerminationReasonDescription(terminationReason);

            if (notificationDescription is not null)
            {
                await _localNotificationsService.CreateAsync(
                    Localization.RideWasTerminated,
                    notificationDescription,
                    false,
                    NotificationChannelId.UrgentNotifications);
            }
        }
    }

    /// <summary>
    /// Shown only in the background, like the other ride warnings.
    /// </summary>
    public async Task ShowBatterySaverModeEnabledNotificationAsync()
    {
        if (IsInBackground())
        {
            await _localNotificationsService.CreateAsync(
                Localization.BatterySaver,
                Localization.BatterySaverRequiredDescription,
                false,
                NotificationChannelId.UrgentNotifications);
        }
    }

    private bool IsInBackground()
    {
        return _backgroundStatusProvider.IsRunningInBackground;
    }

    /// <summary>
    /// Maps termination reasons to notification text; unmapped reasons return null, which
    /// suppresses the notification.
    /// </summary>
    private string? GetTerminationReasonDescription(EnvironmentIntegrityBreakType terminationReason)
    {
        switch (terminationReason)
        {
            case EnvironmentIntegrityBreakType.DuplicateEventDetected:
                return Localization.NotificationDuplicateDetected;
            case EnvironmentIntegrityBreakType.FakeLocation:
                return Localization.NotificationFakeLocationDetected;
            case EnvironmentIntegrityBreakType.LocationProviderTurned:
                return Localization.NotificationGpsDisabled;
            case EnvironmentIntegrityBreakType.DatetimeTimezoneChanged:
                return Localization.NotificationInvalidTimeDetected;
            case EnvironmentIntegrityBreakType.VehicleRemoved:
                return Localization.NotificationConfiguredVehicleDeleted;
            case EnvironmentIntegrityBreakType.AirplaneMode:
                return Localization.NotificationAirplaneModeEnabled;
            case EnvironmentIntegrityBreakType.ApplicationRemovedFromBackgroundActivities:
                return Localization.NotificationBackgroundFetchDisabled;
            default:
                return null;
        }
    }
}
