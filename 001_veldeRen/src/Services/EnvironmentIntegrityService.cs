/*
 * Checks whether the app may keep running in its current environment and reacts when it may not.
 * IsIntegrityViolatedAsync runs its checks in a fixed order and stops at the first one that fails.
 * That check shows its own error page or popup, and the method returns true.
 * HandleEnvironmentIntegrityBreakAsync handles a given break type on its own: it logs some types
 * to analytics, finishes an active ride and ends OBU monitoring when airplane mode is the cause.
 * The ride and OBU services come from the container only when first used, not through constructor
 * injection.
 */
using System.Diagnostics;
using veldeRen.Builders;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
namespace veldeRen.Services;

public class EnvironmentIntegrityService : IEnvironmentIntegrityService
{
    private readonly IGpsProvider _gpsProvider;
    private readonly IBatteryProvider _batteryProvider;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly IDeviceSettingsService _deviceSettingsService;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IRidePopupsService _ridePopupsService;
    private readonly IAnalyticsService _analyticsService;
    private readonly IDeviceIdService _deviceIdService;
    private readonly IAirplaneModeProvider _airplaneModeProvider;
    private readonly IBackgroundFetchFlagProvider _backgroundFetchFlagProvider;
    private readonly IFloatingWindowService _floatingWindowService;
    /// <summary>
    /// Lazy wrappers hold one resolved instance each after the first read of Value.
    /// </summary>
    private readonly Lazy<IRideService> _rideService;
    private readonly Lazy<IZslObuService> _zslObuService;

    public EnvironmentIntegrityService(
        IGpsProvider gpsProvider,
        IBatteryProvider batteryProvider,
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IDeviceSettingsService deviceSettingsService,
        IETollNavigationService veldeRenNavigationService,
        IDeviceInfoProvider deviceInfoProvider,
        IRidePopupsService ridePopupsService,
        IAnalyticsService analyticsService,
        IDeviceIdService deviceIdService,
        IAirplaneModeProvider airplaneModeProvider,
        IBackgroundFetchFlagProvider backgroundFetchFlagProvider,
        [NotNull] IIocContainerProvider containerProvider,
        IFloatingWindowService floatingWindowService)
    {
        _gpsProvider = gpsProvider;
        _batteryProvider = batteryProvider;
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _deviceSettingsService = deviceSettingsService;
        _veldeRenNavigationService = veldeRenNavigationService;
        _deviceInfoProvider = deviceInfoProvider;
        _ridePopupsService = ridePopupsService;
        _analyticsService = analyticsService;
        _deviceIdService = deviceIdService;
        _airplaneModeProvider = airplaneModeProvider;
        _backgroundFetchFlagProvider = backgroundFetchFlagProvider;
        _floatingWindowService = floatingWindowService;
        // The Resolve method group is the factory, so neither service is resolved until
        // HandleEnvironmentIntegrityBreakAsync reads Value.
        _rideService = new(containerProvider.Resolve<IRideService>);
        _zslObuService = new(containerProvider.Resolve<IZslObuService>);
    }

    /// <summary>
    /// Returns true when a violation was found and the user has already been shown the reason;
    /// false means every check that ran passed. With simplifiedCheck true (the default) only the
    /// unsafe-environment check runs. With false it then checks, in order, background fetch,
    /// airplane mode, battery saver, GPS availability and mock location. Example: with airplane
    /// mode and battery saver both on, only the airplane-mode popup appears, because each failing
    /// check returns at once.
    /// </summary>
    public async Task<bool> IsIntegrityViolatedAsync(bool simplifiedCheck = true)
    {
        // Runs whatever simplifiedCheck is, and navigates to an error page typed RootedDevice
        // rather than pushing a popup.
        if (_deviceInfoProvider.IsApplicationEnvironmentUnsafe())
        {
            await _veldeRenNavigationService.PerformErrorNavigation(
                global::Components.MAUI.Localization.LocalizationResourceManager.GetLocalizedString("ErrorOccured"),
                global::Components.MAUI.Localization.LocalizationResourceManager.GetLocalizedString("JailbreakOrRootDetected"),
                global::Components.MAUI.Localization.LocalizationResourceManager.GetLocalizedString("AdditionalInformation"),
                ErrorType.RootedDevice);

            return true;
        }

        if (simplifiedCheck == false)
        {
            if (_backgroundFetchFlagProvider.IsBackgroundFetchOn() == false)
            {
                await ShowBackgroundFetchDisabledInfoAsync();
                return true;
            }

            if (_airplaneModeProvider.IsAirplaneModeOn())
            {
                await _ridePopupsService.ShowAirplaneModeIsEnabledAsync();
                return true;
            }

            if (_batteryProvider.IsBatterySaverEnabled())
            {
                await _ridePopupsService.ShowBatterySaverModeIsEnabledAsync();
                return true;
            }

            // The mock-provider check below reads VeldeRenLocation, so it runs only after GPS has
            // been confirmed available.
            if (await _gpsProvider.CheckIfGpsIsAvailable(true) == false)
            {
                // The popup offers a way into the app's settings and lists the steps for turning
                // on GPS and exact, always-allowed location permission.
                await ShowGpsUnavailableNotificationAsync();
                return true;
            }

            // With a debugger attached the mock check is skipped, so a simulated location does not
            // stop the flow. Otherwise a mock-provider fix shows the ride-termination popup typed
            // FakeLocationDetected.
            if (Debugger.IsAttached == false && _gpsProvider.VeldeRenLocation.IsFromMockProvider)
            {
                await _ridePopupsService.ShowRideTerminationInfoAsync(EnvironmentIntegrityBreakType.FakeLocationDetected);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only FakeLocationDetected and ApplicationDuplicated are logged, as security_violation events
    /// carrying the device id. Any break type ends a sent or tolled ride in progress.
    /// AirplaneModeIsOn also finishes OBU monitoring when it is running. The ride and OBU branches
    /// are independent, so one call can run both.
    /// </summary>
    public async Task HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType breakType)
    {
        if (breakType == EnvironmentIntegrityBreakType.FakeLocationDetected)
        {
            _analyticsService.LogEvent(
                "security_violation",
                ("broken_rules", "fakeLocationDetected"),
                ("device_id", _deviceIdService.GetDeviceId()));
        }

        if (breakType == EnvironmentIntegrityBreakType.ApplicationDuplicated)
        {
            _analyticsService.LogEvent(
                "security_violation",
                ("broken_rules", "appDuplicate"),
                ("device_id", _deviceIdService.GetDeviceId()));
        }

        if (_rideService.Value.SentRideInProgress || _rideService.Value.TolledRideInProgress)
        {
            // Stops the floating-window foreground service before the ride is finished for the
            // security reason.
            _floatingWindowService.StopService();

            await _rideService.Value.FinishRideForSecurityReasonAsync(breakType);
        }

        if (breakType == EnvironmentIntegrityBreakType.AirplaneModeIsOn && _zslObuService.Value.MonitoringInProgress)
        {
            await _zslObuService.Value.FinishMonitoringForAirplaneModeAsync();
        }
    }

    private async Task ShowGpsUnavailableNotificationAsync()
    {
        // The callback opens the app's settings page and returns an already completed task.
        await _popupNavigation.PushAsync(_genericPopupCreator.Create(
            () =>
            {
                _deviceSettingsService.OpenAppSettings();
                return Task.CompletedTask;
            },
            Resources.Localization.Localization.GoToSettings,
            Resources.Localization.Localization.Continue,
            Resources.Localization.Localization.LackOfLocalizationPermission,
            description: Resources.Localization.Localization.LocalizationErrorDescription,
            icon: "issue_with_fetching_location_light",
            darkThemeIcon: "issue_with_fetching_location_dark",
            descriptionNumericListItems: NumericListBuilder.Build([
                Resources.Localization.Localization.MakeSureGpsIsEnabled,
                Resources.Localization.Localization.OpenDeviceSettings,
                Resources.Localization.Localization.FindVelderenApp,
                Resources.Localization.Localization.SetLocationPermissionToAllowAlways,
                Resources.Localization.Localization.EnableExactLocationOption
            ])), true, true, false);
    }

    /// <summary>
    /// Has no callback, so the popup only informs; the check still reports a violation whatever the
    /// user taps.
    /// </summary>
    private async Task ShowBackgroundFetchDisabledInfoAsync()
    {
        await _popupNavigation.PushAsync(_genericPopupCreator.Create(
            null,
            Resources.Localization.Localization.Understand,
            null,
            Resources.Localization.Localization.BackgroundFetch,
            Resources.Localization.Localization.NotificationBackgroundFetchDisabled,
            "vehicle_activation_error_light",
            darkThemeIcon: "vehicle_activation_error_dark"));
    }
}
