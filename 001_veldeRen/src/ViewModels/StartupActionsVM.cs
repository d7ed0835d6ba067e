/*
 * Runs the startup sequence when its page is shown. It clears pending go-back notifications,
 * selects the backend environment, configures the app, handles a first run, and then picks and
 * opens the first page. Services are resolved lazily from the Prism container, while plain
 * start-page navigation uses the service passed to the constructor. RunBackgroundTasksAsync drives
 * the flow, and GetFirstRunStartPage or GetNextRunStartPage choose the page and also set the UI
 * culture. The flow stops without navigating when new regulations or a new version exist, or when
 * an integrity violation is found. A ride in progress is restored instead of opening the chosen
 * page.
 */
using CommunityToolkit.Maui.Core;
using Components.MAUI.Localization;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Classes.Base;
using veldeRen.Configurators.Interfaces;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;

namespace veldeRen.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class StartupActionsVM : VeldeRenBindableBase
    {
        /// <summary>
        /// Injected navigation service, used only by NavigateToAsync. Authentication and ride
        /// navigation go through the lazily resolved _veldeRenNavigationService instead.
        /// </summary>
        readonly IETollNavigationService _navigationService;

        /// <summary>
        /// Each Lazy resolves its service from the Prism container on the first Value access. A
        /// service needed only on some startup paths is therefore never resolved on the others.
        /// </summary>
        private readonly Lazy<IEnvironmentIntegrityService> _environmentIntegrityService = new(() =>
            ContainerLocator.Current.Resolve<IEnvironmentIntegrityService>()
        );
        private readonly Lazy<IBackendCommunicationHelper> _backendCommunicationHelper = new(() =>
            ContainerLocator.Current.Resolve<IBackendCommunicationHelper>()
        );
        private readonly Lazy<ISettings> _settings = new(() =>
            ContainerLocator.Current.Resolve<ISettings>()
        );
        private readonly Lazy<ILanguageService> _languageService = new(() =>
            ContainerLocator.Current.Resolve<ILanguageService>()
        );
        private readonly Lazy<IUserContext> _userContext = new(() =>
            ContainerLocator.Current.Resolve<IUserContext>()
        );
        private readonly Lazy<INotificationsPermissionsService> _notificationsPermissionsService = new(() =>
            ContainerLocator.Current.Resolve<INotificationsPermissionsService>()
        );
        private readonly Lazy<IETollNavigationService> _veldeRenNavigationService = new(() =>
            ContainerLocator.Current.Resolve<IETollNavigationService>()
        );
        private readonly Lazy<IETollPopupNavigationService> _popupNavigation = new(() =>
            ContainerLocator.Current.Resolve<IETollPopupNavigationService>()
        );
        private readonly Lazy<IGenericPopupCreator> _genericPopupCreator = new(() =>
            ContainerLocator.Current.Resolve<IGenericPopupCreator>()
        );
        private readonly Lazy<IDeviceSettingsService> _deviceSettingsService = new(() =>
            ContainerLocator.Current.Resolve<IDeviceSettingsService>()
        );
        private readonly Lazy<IApplicationStateService> _applicationStateService = new(() =>
            ContainerLocator.Current.Resolve<IApplicationStateService>()
        );
        private readonly Lazy<IAppConfigurator> _appConfigurator = new(() =>
            ContainerLocator.Current.Resolve<IAppConfigurator>()
        );
        private readonly Lazy<IRideConfigurationService> _rideConfigurationService = new(() =>
            ContainerLocator.Current.Resolve<IRideConfigurationService>()
        );
        private readonly Lazy<IRideService> _rideService = new(() =>
            ContainerLocator.Current.Resolve<IRideService>()
        );
        private readonly Lazy<IMigrationService> _migrationService = new(() =>
            ContainerLocator.Current.Resolve<IMigrationService>()
        );
        private readonly Lazy<ISentListProvider> _sentListProvider = new(() =>
            ContainerLocator.Current.Resolve<ISentListProvider>()
        );
        private readonly Lazy<ILocalNotificationsService> _localNotificationsService = new(() =>
            ContainerLocator.Current.Resolve<ILocalNotificationsService>()
        );
        private readonly Lazy<IEnvironmentSetService> _environmentSetService = new(() =>
            ContainerLocator.Current.Resolve<IEnvironmentSetService>()
        );
        private readonly Lazy<IRemoteSettingsService> _remoteSettingsService = new(() =>
            ContainerLocator.Current.Resolve<IRemoteSettingsService>()
        );
        /// <summary>
        /// Start page name chosen in RunBackgroundTasksAsync. The rest of the flow compares it with
        /// "LanguageChoice" and "Authentication" to decide where to go.
        /// </summary>
        private string? _pageToBeNavigatedTo;

        public StartupActionsVM(IETollNavigationService veldeRenNavigationService)
        {
            _navigationService = veldeRenNavigationService;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Cleared before any awaited work, so the notifications are gone even when the startup
            // flow returns early.
            _localNotificationsService.Value.ClearAllGoBackToApplicationNotifications();
            await RunBackgroundTasksAsync().ConfigureAwait(false);

            // The base handler runs only after the whole startup flow, including any navigation it
            // starts, has finished. Because of ConfigureAwait(false), this continuation is not
            // bound to the calling context.
            base.OnNavigatedTo(parameters);
        }

        async Task HandleFirstRun()
        {
            // When a migration is needed, connections are first configured in migration mode and
            // then MigrateAsync runs. The run is then marked launched and no longer first, so
            // RunBackgroundTasksAsync picks the next-run start page.
            if (await _migrationService.Value!.ShouldMigrateAsync())
            {
                ConfigureConnections(migration: true);
                await _migrationService.Value!.MigrateAsync();

                _settings.Value!.IsFirstRun = false;
                _settings.Value!.Launched = true;
            }
            else
            {
                // Without a migration, the stored vehicle and API key values are cleared and
                // IsFirstRun stays true, so the first-run start page is chosen.
                _settings.Value!.RecentVehicle = null;
                _settings.Value!.ApiKeys = null;
                _settings.Value!.ApiPublicKey = null;
                _settings.Value!.ApiPrivateKey = null;
            }

            // In both branches biometric login, PIN and password are reset, so a first run never
            // keeps stored credentials.
            if (_settings.Value!.IsBiometricAuthOn)
            {
                _settings.Value!.IsBiometricAuthOn = false;
            }
            if (!string.IsNullOrEmpty(_settings.Value!.Pin))
            {
                _settings.Value!.Pin = string.Empty;
            }
            if (!string.IsNullOrEmpty(_settings.Value!.Password))
            {
                _settings.Value!.Password = string.Empty;
            }
        }

        async Task CheckNotificationsPermissions()
        {
            bool notificationsGranted = await _notificationsPermissionsService.Value.RequestNotificationsPermissions();
            // The popup appears only when permission is refused. Its accept action opens the
            // device's app settings, and its cancel text lets startup continue.
            if (!notificationsGranted)
            {
                var configuration = _genericPopupCreator.Value.Create(
                    acceptAction: async () => _deviceSettingsService.Value!.OpenAppSettings(),
                    acceptText: LocalizationResourceManager.Instance["GoToSettings"].ToString(),
                    cancelText: LocalizationResourceManager.Instance["Continue"].ToString(),
                    title: LocalizationResourceManager.Instance["NotificationsError"].ToString(),
                    description: LocalizationResourceManager.Instance["NotificationsErrorDescription"].ToString(),
                    icon: "notifications_error_light",
                    darkThemeIcon: "notifications_error_dark"
                );

                await _popupNavigation.Value.PushAsync(
                    configuration,
                    animate: false,
                    hideOnAndroidBackButton: false
                );
            }
        }
        async Task RunBackgroundTasksAsync()
        {
            // A stored environment name wins, and an empty or whitespace value falls back to PROD.
            // The environment is set before ConfigureAsync and before any backend configuration.
            if (!string.IsNullOrWhiteSpace(_settings.Value.SelectedEnvironmentSettings))
            {
                _environmentSetService.Value.SetEnvironment(_settings.Value.SelectedEnvironmentSettings);
            }
            else
            {
                _environmentSetService.Value.SetEnvironment("PROD");
            }
            await _appConfigurator.Value!.ConfigureAsync();

            // A migrating first run clears IsFirstRun inside HandleFirstRun, so the page choice
            // below reads the updated flag.
            if (_settings.Value!.IsFirstRun)
            {
                await HandleFirstRun();
            }

            _pageToBeNavigatedTo = _settings.Value!.IsFirstRun
                ? GetFirstRunStartPage()
                : GetNextRunStartPage()
            ;

            // If new regulations or a new version exist, this method stops here. The start page is
            // already chosen, but connections are not configured, remote settings are not loaded
            // and nothing is navigated.
            bool newRegsulationsOrVersionExist = await _applicationStateService.Value.NewRegulationsOrVersionExistsAsync();
            if (newRegsulationsOrVersionExist)
            {
                return;
            }

            // Normal-mode connections are configured before remote settings load. After a
            // migrating first run, this replaces the migration-mode configuration.
            ConfigureConnections();
            await _remoteSettingsService.Value.LoadAsync();

            // Language choice opens before the integrity check and the permission request, so
            // neither runs on that path.
            if (_pageToBeNavigatedTo == "LanguageChoice")
            {
                await NavigateToAsync(_pageToBeNavigatedTo, true);
                return;
            }

            // On a violation the flow ends without navigating to any page.
            bool integrityViolationExists = await _environmentIntegrityService.Value!.IsIntegrityViolatedAsync(true);
            if (integrityViolationExists)
            {
                return;
            }

            await CheckNotificationsPermissions();
            // A ride in progress overrides the chosen start page unless Authentication was chosen.
            // In that case Authentication opens and the ride is not restored here.
            if (IsDuringRide())
            {
                if (_pageToBeNavigatedTo == "Authentication")
                {
                    await _veldeRenNavigationService.Value.NavigateAsync("Authentication");
                }
                else
                {
                    // On success the restore opens RideInProgress. On failure it opens RideSummary
                    // with the items sent from the ride configuration and the termination reason
                    // given to the failure callback.
                    await _rideService.Value.RestoreRideAsync(
                        completed: async (_, _) => await _veldeRenNavigationService.Value.NavigateAsync(
                            "RideInProgress",
                            applicationFlow: ApplicationFlow.BasicFlow
                        ),
                        cannotRestoreEvent: async (_, reason) => await _veldeRenNavigationService.Value.NavigateAsync(
                            "RideSummary",
                            parameters: NavigationParametersHelper.BuildParameters(
                                NavigationParametersHelper.ValueIs("SentList", _sentListProvider.Value.GetSentItemsFromRideConfiguration()),
                                NavigationParametersHelper.ValueIs("TerminationReason", reason)
                            ),
                            applicationFlow: ApplicationFlow.BasicFlow
                        )
                    );
                }
            }
            else
            {
                await NavigateToAsync(_pageToBeNavigatedTo, false);
            }
        }

        string GetFirstRunStartPage()
        {
            // Example: a language is already selected and the stored device code "pl" equals the
            // current UI culture's "pl", so the language is only reloaded and AppInfo opens. If
            // the device language changed, it is looked up again.
            if (!string.IsNullOrWhiteSpace(_settings.Value.SelectedLanguage)
                && _settings.Value.DeviceLanguageCode == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                ReloadLanguage();

                return "AppInfo";
            }

            // Null means the device language is not among the supported languages, so the user
            // must pick one.
            Language deviceLanguageInSupportedLanguages = _languageService.Value.GetDeviceLanguage();

            if (deviceLanguageInSupportedLanguages is null)
            {
                return "LanguageChoice";
            }

            PerformSelectedLanguageWeakSave(deviceLanguageInSupportedLanguages);

            return "AppInfo";
        }

        void ReloadLanguage()
        {
            _languageService.Value.ReloadLanguage();
            // When the device language is not supported, or has no code, the culture falls back to
            // "pl".
            LocalizationResourceManager.Instance.SetCulture(new CultureInfo(_languageService.Value.GetDeviceLanguage()?.Code ?? "pl"));
        }

        string GetNextRunStartPage()
        {
            // Example: the weak-save flag is set, the stored device code is "en" and the device
            // now reports "de". The "de" language is looked up and, if supported, becomes the
            // selected language. With the flag off, the stored choice is kept even when the device
            // language changed.
            if (_settings.Value.SelectedLanguageWeakSave && _settings.Value.DeviceLanguageCode != CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                Language deviceLanguageInSupportedLanguages = _languageService.Value.GetDeviceLanguage();

                // SelectedLanguage is checked before PerformSelectedLanguageWeakSave would set it,
                // so a missing stored choice still leads to LanguageChoice.
                if (deviceLanguageInSupportedLanguages is null || _languageService.Value.SelectedLanguage is null)
                {
                    return "LanguageChoice";
                }

                PerformSelectedLanguageWeakSave(deviceLanguageInSupportedLanguages);

                return PrepareNavigationPage();
            }

            _languageService.Value.ReloadLanguage();

            // After the reload, a null SelectedLanguage means no language is stored, so the user
            // must choose one.
            if (_languageService.Value.SelectedLanguage is null)
            {
                return "LanguageChoice";
            }

            // The culture is taken from the device language, falling back to "pl", and not from
            // SelectedLanguage.
            LocalizationResourceManager.Instance.SetCulture(new CultureInfo(_languageService.Value.GetDeviceLanguage()?.Code ?? "pl"));

            return PrepareNavigationPage();
        }

        string PrepareNavigationPage()
        {
            // Used by both next-run paths, so Home opens directly only when authentication is
            // disabled for the user.
            return _userContext.Value.IsAuthenticationDisabled
                ? "Home"
                : "Authentication";
        }

        bool IsDuringRide()
        {
            RideConfiguration rideConfiguration = _rideConfigurationService.Value.GetRideConfiguration();
            // A missing ride configuration counts as not riding.
            return rideConfiguration is not null && rideConfiguration.DuringRide;
        }

        void PerformSelectedLanguageWeakSave(Language deviceLanguageInSupportedLanguages)
        {
            // Sets the culture, stores the device language as the selected one, reloads it and
            // marks the selection as weak. The weak mark makes GetNextRunStartPage re-check the
            // device language on later runs. Callers pass only non-null languages, so the "pl"
            // fallback applies only to a language without a code.
            LocalizationResourceManager.Instance.SetCulture(new CultureInfo(deviceLanguageInSupportedLanguages?.Code ?? "pl"));
            _languageService.Value.SelectedLanguage = deviceLanguageInSupportedLanguages;
            _languageService.Value.ReloadLanguage();
            _settings.Value.SelectedLanguageWeakSave = true;
        }

        /// <summary>
        /// allowGoingBack asked for animation, which the navigation contract does not offer. The
        /// target is always opened on a fresh navigation stack, without the loading indicator.
        /// </summary>
        async Task NavigateToAsync(string page, bool allowGoingBack = false)
        {
            await _navigationService.NavigateAsync(
                page,
                useLoader: false,
                clearNavigationStack: true
            );
        }

        /// <summary>
        /// Called with migration set to true during a migrating first run, and with the default
        /// false on the normal startup path.
        /// </summary>
        void ConfigureConnections(bool migration = false)
        {
            // Timestamps carry seven fractional digits and an offset, for example
            // 2024-01-02T03:04:05.1234567+01:00. The last fraction digit is at index 26.
            _backendCommunicationHelper.Value.Configure(migration, dateTimeFormat: "yyyy-MM-ddTHH:mm:ss.fffffffzzz", dateTimeLastDigitIndex: 26);
        }

    }
}
