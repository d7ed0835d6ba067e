/*
 * Configures the app's shared services once at startup by handing them callbacks that navigate,
 * show error pages or show snackbars. ConfigureAsync sets up remote configuration first, then
 * registers the regulations callback, the version-check callback and the six execution-wrapper
 * handlers. None of these handlers exist until it has run. Two flags are shared between the
 * callbacks. _openingNewVersion stops overlapping new-version navigations.
 * _tooLowVersionAlreadyDetected makes the too-low-version handling run to completion at most once
 * for this instance.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Common.Interfaces;
using veldeRen.Configurators.Interfaces;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.AppVersionCheck;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.Views.Common;
using veldeRen.Application.Contracts;
using Components.MAUI.Interfaces;
using Components.MAUI.Localization;
using Components.MAUI.Services.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;


namespace veldeRen.Configurators;

[ExcludeFromCodeCoverage]
public class AppConfigurator : IAppConfigurator
{
    private readonly IExecutionWrapper _executionWrapper;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly ISnackbarService _snackbarService;
    private readonly IRegulationsService _regulationsService;
    private readonly IRemoteConfigurationService _remoteConfigurationService;
    private readonly IAppVersionCheckService _appVersionCheckService;
    private readonly INavigationStackService _navigationStackService;
    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly IEnvironmentIntegrityService _environmentIntegrityService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IBackgroundStatusProvider _backgroundStatusProvider;
    private readonly ILocalNotificationsService _localNotificationsService;
    private readonly INotificationsService _notificationsService;
    private readonly IRideService _rideService;
    private readonly ILoggingService _loggingService;
    private readonly IMainThread _mainThread;

    /// <summary>
    /// Set only as the last step of HandleTooLowVersion, so a call that throws earlier leaves it
    /// false and a later call tries again.
    /// </summary>
    private bool _tooLowVersionAlreadyDetected;
    /// <summary>
    /// True only while the version-check callback is awaiting navigation; it is reset in a finally
    /// block, so a failed navigation does not block later checks.
    /// </summary>
    private bool _openingNewVersion;

    public AppConfigurator(
            [NotNull] IExecutionWrapper executionWrapper,
            IETollNavigationService veldeRenNavigationService,
            ISnackbarService snackbarService,
            IRegulationsService regulationsService,
            IRemoteConfigurationService remoteConfigurationService,
            IAppVersionCheckService appVersionCheckService,
            INavigationStackService navigationStackService,
            IRideConfigurationService rideConfigurationService,
            IEnvironmentIntegrityService environmentIntegrityService,
            IAppSettingsService appSettingsService,
            IBackgroundStatusProvider backgroundStatusProvider,
            ILocalNotificationsService localNotificationsService,
            INotificationsService notificationsService,
            IRideService rideService,
            ILoggingService loggingService,
            IMainThread mainThread)
    {
        _executionWrapper = executionWrapper;
        _veldeRenNavigationService = veldeRenNavigationService;
        _snackbarService = snackbarService;
        _regulationsService = regulationsService;
        _remoteConfigurationService = remoteConfigurationService;
        _appVersionCheckService = appVersionCheckService;
        _navigationStackService = navigationStackService;
        _rideConfigurationService = rideConfigurationService;
        _environmentIntegrityService = environmentIntegrityService;
        _appSettingsService = appSettingsService;
        _backgroundStatusProvider = backgroundStatusProvider;
        _localNotificationsService = localNotificationsService;
        _notificationsService = notificationsService;
        _rideService = rideService;
        _loggingService = loggingService;
        _mainThread = mainThread;
    }

    /// <summary>
    /// A failure in remote configuration setup is logged and swallowed, so the remaining callbacks
    /// are still registered.
    /// </summary>
    public async Task ConfigureAsync()
    {
        try
        {
            // The remote configuration name comes from app settings under the key
            // "REMOTE_CONFIG_NAME".
            await _remoteConfigurationService.SetupAsync(_appSettingsService.GetConfigValue("REMOTE_CONFIG_NAME"));
        }
        catch (Exception e)
        {
            await _loggingService.LogErrorAsync(e, "Failed to setup remote configuration service.");
        }

        _regulationsService.Configure(
                async () => await _veldeRenNavigationService.NavigateAsync("NewRegulations")
        );

        ConfigureAppVersionCheckService();

        // The handlers are passed by position, so their order decides which condition each one
        // answers. In order they handle the forbidden date, do nothing, show the server error
        // page, show the offline page, handle the too-low version, and show the no-internet
        // snackbar.
        _executionWrapper.Configure(
                async () => await HandleDateForbidden(),
                () => { },
                async () => await _veldeRenNavigationService.PerformErrorNavigation(
                            title: Localization.ServerError,
                            description: Localization.InternalServerErrorOccurred,
                            buttonText: Localization.TryAgain,
                            errorType: ErrorType.Server,
                            backButtonVisible: true,
                            icon: "vehicle_activation_failed_light",
                            darkThemeIcon: "vehicle_activation_failed_dark"),
                async () =>
                {
                    // The status job fails offline once a minute: a second error page pushed over the
                    // first would clear (ErrorVM.OnNavigatedFrom) the action just saved for "Try again".
                    if (_navigationStackService.GetCurrentPage()?.GetType() == typeof(Error))
                    {
                        return;
                    }

                    // The offline page takes its texts from LocalizationResourceManager by key
                    // rather than from the Localization properties used by the other handlers.
                    await _veldeRenNavigationService.PerformErrorNavigation(
                            LocalizationResourceManager.Instance["NoInternetConnection"].ToString(),
                            LocalizationResourceManager.Instance["YouAreInOfflineMode"].ToString(),
                            LocalizationResourceManager.Instance["TryAgain"].ToString(),
                            ErrorType.GreyError,
                            backButtonVisible: true,
                            icon: "no_internet_connection_light",
                            darkThemeIcon: "no_internet_connection_dark");
                },
                async () => await HandleTooLowVersion(),
                () => _snackbarService.ShowSnackbar(Localization.NoInternetConnection, snackbarType: SnackbarType.Info));
    }

    private void ConfigureAppVersionCheckService()
    {
        // On any platform other than iOS or Android the platform string stays empty and is passed
        // to the version-check service as is.
        string platform = string.Empty;

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            platform = "iOS";
        }
        else if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            platform = "Android";
        }

        _appVersionCheckService.Configure(async () =>
        {
            // Skips navigation when the new-version page is already on top or being opened (its own
            // check runs again while it opens), so repeated checks do not stack copies of it.
            bool isCurrentlyDisplayingNewVersion = _navigationStackService.GetCurrentPage()?.GetType() == typeof(NewVersionExists);

            if (!isCurrentlyDisplayingNewVersion && !_openingNewVersion)
            {
                // The flag is set before the await, so a check that fires while navigation is
                // still in flight sees it and skips.
                _openingNewVersion = true;
                try
                {
                    await _veldeRenNavigationService.NavigateAsync(nameof(NewVersionExists));
                }
                finally
                {
                    _openingNewVersion = false;
                }
            }
        }, platform);
    }

    /// <summary>
    /// During a tolled or sent ride the wrong device time is escalated as an environment integrity
    /// break. Otherwise an information page with no back button explains the problem, and its
    /// button returns to the page that was open.
    /// </summary>
    private async Task HandleDateForbidden()
    {
        if (_rideService.TolledRideInProgress || _rideService.SentRideInProgress)
        {
            await _environmentIntegrityService.HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.DateForbidden);
        }
        else
        {
            var currentPage = _navigationStackService.GetCurrentPage();

            // The return target is captured before navigating away. It is the view model's
            // NavigationIdentifier when that is non-blank; otherwise it is the page's class name.
            // For example, a page whose view model has an empty identifier is returned to by its
            // type name.
            string goBackPath = currentPage.BindingContext is VeldeRenBindableBase viewModel && !String.IsNullOrWhiteSpace(viewModel.NavigationIdentifier)
                ? viewModel.NavigationIdentifier : currentPage.GetType().Name;

            await _veldeRenNavigationService.PerformErrorNavigation(
                        title: Localization.TimeOnDevice,
                        description: Localization.TimeOnDeviceDescription,
                        buttonText: Localization.Understand,
                        errorType: ErrorType.Information,
                        backButtonVisible: false,
                        buttonFunc: async () => await _veldeRenNavigationService.GoBackToAsync(goBackPath),
                        icon: "incorrect_system_time_light",
                        darkThemeIcon: "incorrect_system_time_dark");
        }
    }

    private async Task HandleTooLowVersion()
    {
        if (_tooLowVersionAlreadyDetected)
        {
            return;
        }

        // The message is saved to notification history in every case, including during a ride;
        // only the lock navigation depends on the ride state.
        await _notificationsService.SaveMessageAsync(
                "NewVersionExists",
                "ByDownloadingLatestVersionYouGetLatestFunctionalitiesImprovementsAndFixes",
                NotificationType.StateError);

        var configuration = _rideConfigurationService.GetRideConfiguration();

        // A missing ride configuration counts as not being in a ride, so the new-version page is
        // shown.
        if (configuration is null || !configuration.DuringRide)
        {
            // The local notification is created only when the app runs in the background, where
            // the navigated page cannot be seen.
            if (_backgroundStatusProvider.IsRunningInBackground)
            {
                await _localNotificationsService.CreateAsync(Localization.ApplicationLocked, Localization.NewVersionAppearedUpdateIsRequired, false, (int)NotificationType.StateError);
            }

            // Navigation is dispatched to the main thread because this handler can be called from
            // other threads. The parameters mark the version as both new and critical.
            await _mainThread.InvokeAsync(async () => await _veldeRenNavigationService.NavigateAsync(nameof(NewVersionExists), NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("VersionCheckResult", new VersionCheckResult
                        {
                            IsNewVersionExists = true, IsVersionCritical = true
                        })
            )));
        }

        // Set even when an active ride skipped the navigation, so later calls in this instance
        // neither save the message again nor navigate.
        _tooLowVersionAlreadyDetected = true;
    }
}
