/*
 * Drives the home screen: the constructor builds navigation commands, some run behind a network
 * check or a loader, and subscribes to connectivity changes so vehicle status is refreshed
 * whenever the internet comes back. InitializeAsync configures the app, records the recent vehicle
 * from the current status, configures and starts the foreground jobs and starts sending location
 * data. Each time the page is shown, OnNavigatedTo installs an empty back-button action. On the
 * first visit only, it checks for a duplicated app and shows the safety warning. It then refreshes
 * vehicle status when no new regulations or version are pending and the network is up.
 * OnNavigatedFrom removes the back-button action again.
 */
using AutoMapper;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.EventArgs;
using veldeRen.Configurators.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Services.Interfaces;
using ExternalConnector.NetworkCheck;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Customs;
using veldeRen.Helpers;
using Microsoft.Maui.Devices;
using __Localization = veldeRen.Resources.Localization.Localization;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Options;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups;
using veldeRen.ViewModels.Account;
using veldeRen.ViewModels.Sent;
using veldeRen.ViewModels.Vehicle;
using veldeRen.ViewModels.ZslObu.Monitoring;
using System.Diagnostics.CodeAnalysis;
using ApplicationFlow = veldeRen.Domain.Enums.Common.ApplicationFlow;

namespace veldeRen.ViewModels;

public  class HomeVM : VeldeRenBindableBase
{
    #region Services

    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly ISettings _settings;
    private readonly IPopupCreator<SafetyWarningPopup> _safetyWarningPopupCreator;
    private readonly IJobsService _jobsService;
    private readonly IBackendCommunicationHelper _backendCommunicationHelper;
    private readonly IMapper _mapper;
    private readonly INetworkAccessService _networkAccessService;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly IExecutionWrapper _executionWrapper;
    private readonly IRecentVehicleProvider _recentVehicleProvider;
    private readonly IStatusProvider _statusProvider;
    private readonly IAppConfigurator _appConfigurator;
    private readonly IApplicationStateService _applicationStateService;
    private readonly ILocalizationDataSendBackgroundService _localizationDataSendBackgroundService;
    private readonly IAppDuplicateCheckService _appDuplicateCheckService;
    private readonly IRidePopupsService _ridePopupsService;

    #endregion

    #region Properties

    /// <summary>
    /// Public and settable. The recharge command reads its CurrentVehicle, and OnNavigatedTo reads
    /// and clears its FirstNavigationToHome flag.
    /// </summary>
    public IApplicationContext ApplicationContext { get; set; }

    #endregion

    /// <summary>
    /// Many injected services are not stored in fields. These are the ride configuration, loader,
    /// ZslObu, popup creator, user context, browser and app settings services, and they are only
    /// captured by the command lambdas below. The network provider is used only to subscribe to
    /// connectivity changes.
    /// </summary>
    public HomeVM(IETollNavigationService veldeRenNavigationService, IETollPopupNavigationService popupNavigation,
        ISettings settings, IApplicationContext applicationContext,
        IPopupCreator<SafetyWarningPopup> safetyWarningPopupCreator, IJobsService jobsService,
        IBackendCommunicationHelper backendCommunicationHelper,
        IRideConfigurationNavigationService rideConfigurationNavigationService,
        ITimeConsumingOperationService timeConsumingOperationService, IMapper mapper,
        INetworkProvider networkProvider, INetworkAccessService networkAccessService,
        IPageBehaviorService pageBehaviorService, IZslObuService zslObuService,
        IGenericPopupCreator genericPopupCreator, IUserContext userContext, [NotNull] IAppConfigurator appConfigurator,
        IExecutionWrapper executionWrapper, IRecentVehicleProvider recentVehicleProvider,
        IStatusProvider statusProvider, IApplicationStateService applicationStateService,
        IWebBrowserService webBrowserService, IAppSettingsService appSettingsService,
        ILocalizationDataSendBackgroundService localizationDataSendBackgroundService,
        IAppDuplicateCheckService appDuplicateCheckService, IRidePopupsService ridePopupsService)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _popupNavigation = popupNavigation;
        _settings = settings;
        ApplicationContext = applicationContext;
        _safetyWarningPopupCreator = safetyWarningPopupCreator;
        _jobsService = jobsService;
        _backendCommunicationHelper = backendCommunicationHelper;
        _mapper = mapper;
        _networkAccessService = networkAccessService;
        _pageBehaviorService = pageBehaviorService;
        _appConfigurator = appConfigurator;
        _executionWrapper = executionWrapper;
        _recentVehicleProvider = recentVehicleProvider;
        _statusProvider = statusProvider;
        _applicationStateService = applicationStateService;
        _localizationDataSendBackgroundService = localizationDataSendBackgroundService;
        _appDuplicateCheckService = appDuplicateCheckService;
        _ridePopupsService = ridePopupsService;

        GoToSettingsCommand = new ApplicationCommand(async () =>
        {
            await _veldeRenNavigationService.NavigateAsync("Settings");
        });

        GoToAccountsCommand = new ApplicationCommand(async () =>
        {
            // The billing accounts are fetched inside the network-required wrapper before
            // navigation starts, so the list page receives them already loaded;
            // CancellationToken.None means the fetch cannot be cancelled from here.
            await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                await _veldeRenNavigationService.NavigateAsync("BillingAccountList", NavigationParametersHelper
                    .BuildParameters(
                        NavigationParametersHelper.ValueIs(BillingAccountListVM.BillingAccountsNavigationParameter,
                            await userContext.GetBillingAccounts(CancellationToken.None))));
            });
        });

        GoToMessagesCommand = new ApplicationCommand(async () =>
        {
            await _veldeRenNavigationService.NavigateAsync("Messages");
        });

        NavigateToCommand = new ApplicationCommand<string>(async page =>
        {
            await _veldeRenNavigationService.NavigateAsync(page);
        });

        GoToRideConfigurationCommand = new ApplicationCommand(async () =>
        {
            // The loader stays up for the whole ride configuration navigation, including any work
            // that service does before the page opens.
            await timeConsumingOperationService.PerformWithLoader(async () =>
            {
                await rideConfigurationNavigationService.GoToRideConfiguration();
            });
        });
            

        GoToSentListCommand = new ApplicationCommand(async () =>
        {
            await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                // The sent items of every group are fetched first and passed under ListVM's
                // parameter key, so the list page gets its data through navigation rather than
                // loading it itself.
                await _veldeRenNavigationService.NavigateAsync(ListVM.NavigationId, NavigationParametersHelper
                    .BuildParameters(
                        NavigationParametersHelper.ValueIs(ListVM.SentListNavigationParameter,
                            await _backendCommunicationHelper.GetSentAsync(SentGroupType.All))));
            });
        });



        ChangeVehicleCommand = new ApplicationCommand(async () =>
        {
            await timeConsumingOperationService.PerformWithLoader(async () =>
            {
                // The status refresh is awaited before opening the vehicle choice screen. Its
                // third flag is true here but false in RefreshVehicle, so these two calls are not
                // interchangeable.
                await _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true, true, true, false);
                await _veldeRenNavigationService.NavigateAsync(ChooseVM.NavigationId);
            });
        });

        // Built from a synchronous method, so the command ends as soon as navigation is started.
        RechargeCommand = new ApplicationCommand(NavigateToRechargeScreen);

        GoToRideHistoryListCommand = new ApplicationCommand(async () =>
        {
            await _veldeRenNavigationService.NavigateAsync("RideHistoryList", null, false, false, true);
        });

        GoToZslObuMonitoringCommand = new ApplicationCommand(async () =>
        {
            var vehicles = await zslObuService.GetVehiclesAvailableForMonitoringAsync();

            // A null list and an empty list are treated alike. For example, zero monitorable
            // vehicles shows a popup whose extra button opens the ID_ASSOCIATION_URL page, while
            // two vehicles navigate to the configuration page with both under the
            // "AvailableVehicles" key.
            if (vehicles == null || vehicles.Count == 0)
            {
                await _popupNavigation.PushAsync(genericPopupCreator.Create(
                    null, __Localization.Understand, null,
                    __Localization.UnableToStartZslObuMonitoringConfiguration,
                    __Localization.UnableToStartZslObuMonitoringConfigurationAssignAVehicle,
                    "unable_to_start_monitoring_light", __Localization.GoToIKK,
                    async () =>
                        await webBrowserService.OpenPageAsync(
                            appSettingsService.GetConfigValue("ID_ASSOCIATION_URL"), false),
                    null, "unable_to_start_monitoring_dark", null));
            }
            else
            {
                await _veldeRenNavigationService.NavigateAsync(ConfigurationVM.NavigationId,
                    NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("AvailableVehicles", vehicles)));
            }
        });

        // Opens the same URL as the popup button, but the second argument is true only on iOS,
        // whereas the popup always passes false. The task is returned directly instead of awaited.
        GoToIKKCommand = new ApplicationCommand(() =>
        {
            return webBrowserService.OpenPageAsync(appSettingsService.GetConfigValue("ID_ASSOCIATION_URL"),
                DeviceInfo.Platform == DevicePlatform.iOS);
        });

        // Without a provider, the page simply never refreshes on reconnection.
        if (networkProvider is not null)
            networkProvider.ConnectivityStateChangedEvent += OnNetworkStatusChanged;
    }

    /// <summary>
    /// Runs as async void because it is an event handler. Losing the connection is ignored; only a
    /// transition to connected triggers a refresh.
    /// </summary>
    private async void OnNetworkStatusChanged(object? sender, ConnectivityStateChangedEventArgs e)
    {
        if (e.IsInternetConnected)
            await RefreshVehicle();
    }

    #region Commands

    public ApplicationCommand GoToSettingsCommand { get; }
    public ApplicationCommand GoToAccountsCommand { get; }
    public ApplicationCommand GoToMessagesCommand { get; }
    public ApplicationCommand<string> NavigateToCommand { get; }

    public ApplicationCommand GoToRideConfigurationCommand { get; }

    public ApplicationCommand GoToSentListCommand { get; }

    public ApplicationCommand ChangeVehicleCommand { get; }

    public ApplicationCommand RechargeCommand { get; }

    public ApplicationCommand GoToZslObuMonitoringCommand { get; }
    public ApplicationCommand GoToRideHistoryListCommand { get; }
    public ApplicationCommand GoToIKKCommand { get; }

    #endregion

    #region Methods

    /// <summary>
    /// With no current vehicle, the command silently does nothing. Otherwise the vehicle's billing
    /// account is mapped to the DTO the recharge page expects. The navigation task is not awaited.
    /// </summary>
    private void NavigateToRechargeScreen()
    {
        var currentVehicle = ApplicationContext.CurrentVehicle;
        if (currentVehicle is null)
            return;

        var billingAccountDto = _mapper.Map<Application.Models.BillingAccountDto>(currentVehicle.BillingAccount);
        var navigationParameters = new NavigationParameters
        {
            { "BillingAccountDto", billingAccountDto }
        };

        _veldeRenNavigationService.NavigateAsync("BillingAccountRecharge", navigationParameters);
    }

    /// <summary>
    /// Order matters here: the configurator runs before the recent vehicle is derived from the
    /// current status, and jobs are configured with the StatusRefreshJob options before the
    /// foreground jobs are started. The base initialization runs last. Starting location sending
    /// goes through the execution wrapper.
    /// </summary>
    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        await _appConfigurator.ConfigureAsync();
        await _recentVehicleProvider.SetRecentVehicleAsync(_statusProvider.GetStatus());

        await _jobsService.ConfigureJobsAsync(new StatusRefreshOptions("StatusRefreshJob", 60));
        await _jobsService.StartJobsAsync(JobTypes.Foreground);
        await _executionWrapper.ExecuteAsync(async () => { await _localizationDataSendBackgroundService.StartSendingLocationDataAsync(); });
        
        await base.InitializeAsync(parameters);
    }

    public override async void OnNavigatedTo(INavigationParameters? parameters)
    {
        // The action is empty, so while this page is shown the custom back-button handling does
        // nothing; OnNavigatedFrom removes it.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() =>
        {
            return;
        });

        if (ApplicationContext.FirstNavigationToHome)
        {
            // The flag is cleared before the first await. A second OnNavigatedTo arriving while
            // the popups below are pending therefore sees false and does not repeat the duplicate
            // check or the warning.
            ApplicationContext.FirstNavigationToHome = false;

            // A duplicated app is reported through the ride termination info with
            // AppIntegrityInvalidated, but the method still continues with the safety warning and
            // the refresh.
            if (await _appDuplicateCheckService.IsAppDuplicatedAsync())
                await _ridePopupsService.ShowRideTerminationInfoAsync(EnvironmentIntegrityBreakType.AppIntegrityInvalidated);

            if (!_settings.SkipDriverWarning)
            {
                // Only the presence of the DoNotShowSafetyWarning key matters, not its value. A
                // caller passing it with false still suppresses the popup, and null parameters
                // show it.
                if (parameters is null || !parameters.ContainsKey("DoNotShowSafetyWarning"))
                {
                    await _popupNavigation.PushAsync(_safetyWarningPopupCreator.Create(), true, true);
                }
            }
        }

        // The configurator runs on every visit to the page, in addition to the run in
        // InitializeAsync.
        await _appConfigurator.ConfigureAsync();

        // The refresh needs both conditions. When new regulations or a new version exist, the
        // network check is skipped by short-circuiting and no refresh happens.
        if (await NoNewRegulationsAndVersionExists())
            await RefreshVehicle();

        // Local functions can be declared after their call site, so this is usable above its
        // declaration.
        async Task<bool> NoNewRegulationsAndVersionExists()
        {
            return !await _applicationStateService.NewRegulationsOrVersionExistsAsync()
                && await _networkAccessService.IsNetworkAvailableAsync();
        }

        // The recent-vehicle notification runs after any status refresh above, on every visit.
        await _recentVehicleProvider.TryNotifyUserOfRecentVehicleChangedAsync();

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Pairs with the insertion in OnNavigatedTo so the empty back action does not stay active
        // on other pages.
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }

    private async Task RefreshVehicle()
    {
        // Uses flags true, true, false, false, unlike the change-vehicle command. It is called
        // from both page navigation and the connectivity handler, so these calls can overlap.
        await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            await _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true, true, false, false);
        }, false, null, true, true);
    }

    #endregion
}
