/*
 * Runs the screen shown while ZSL OBU monitoring is in progress. InitializeAsync loads the current
 * ride configuration through SetStateAsync. Each OnNavigatedTo replaces the back-button action,
 * subscribes once to configuration-changed and airplane-mode events, shows a low-battery warning
 * on the first visit only, and applies any vehicle or locator choice passed back in the navigation
 * parameters. Changing the vehicle, or toggling the trailer flag after initialization, stores the
 * configuration and activates the vehicle again. Ending monitoring, by command or by the
 * airplane-mode event, detaches both handlers before navigating Home.
 */
using System.Collections.ObjectModel;
using veldeRen.Helpers;
using veldeRen.Domain.Enums.Common;
using veldeRen.Resources.Localization;
using veldeRen.Application.Models;
using AutoMapper;
using RideConfiguration = veldeRen.Domain.Models.RideConfiguration.RideConfiguration;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Constants;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Ride;
using veldeRen.Services.Interfaces;
namespace veldeRen.ViewModels.ZslObu.Monitoring;

public class InProgressVM : VeldeRenBindableBase
{
    /// <summary>
    /// Route key under which this screen is registered; NavigationIdentifier returns it.
    /// </summary>
    public static string NavigationId { get; } = "ZslObuMonitoringInProgress";
    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly IMapper _mapper;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IVehicleActivationService _vehicleActivationService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly ILoadingPopupService _loadingPopupService;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly IZslObuService _zslObuService;
    private readonly IBatteryProvider _batteryProvider;
    private readonly IParameterizablePopupCreator<GenericRideIssuePopup> _parameterizableGenericRideIssuePopupCreator;
    private readonly ILoadingPopupModelCreator _loadingPopupModelCreator;

    private RideConfiguration _rideConfiguration;
    private bool _isWeightSectionVisible;
    private bool _travelingWithTrailer;
    private string _selectedLocator;
    private bool _initialized;

    /// <summary>
    /// The handlers are kept in fields so that the same delegate instances can be unsubscribed
    /// later. A new lambda would never match the one that was attached.
    /// </summary>
    private readonly EventHandler<RideConfiguration> _rideConfigurationChangedHandler;
    private readonly EventHandler _monitoringFinishedForAirplaneModeHandler;

    public override string NavigationIdentifier => NavigationId;
    public RideConfiguration RideConfiguration
    {
        get => _rideConfiguration;
        private set => SetProperty(ref _rideConfiguration, value);
    }

    public bool IsWeightSectionVisible
    {
        get => _isWeightSectionVisible;
        set => SetProperty(ref _isWeightSectionVisible, value);
    }

    /// <summary>
    /// Two-way toggle for the trailer. It writes back to the ride configuration only when
    /// IsInitialized is true and the value differs from WeightCategoryIncreased.
    /// </summary>
    public bool TravelingWithTrailer
    {
        get => _travelingWithTrailer;
        set
        {
            SetProperty(ref _travelingWithTrailer, value);

            // When SetStateAsync mirrors the stored flag into this property, both values are
            // already equal. That mirroring therefore never triggers an activation; only a real
            // user change does.
            if (IsInitialized && RideConfiguration.WeightCategoryIncreased != value)
            {
                RideConfiguration.WeightCategoryIncreased = value;

                // This call is not awaited, so the setter returns while the loader and the
                // activation are still running.
                UpdateWeightConfigurationAndActivateVehicle();
            }
        }
    }

    public string SelectedLocator
    {
        get => _selectedLocator;
        set => SetProperty(ref _selectedLocator, value);
    }

    public ApplicationCommand GoToMessagesCommand { get; }
    public ApplicationCommand RefreshCommand { get; }
    public ApplicationCommand RechargeAccountCommand { get; }
    public ApplicationCommand ChangeVehicleCommand { get; }
    public ApplicationCommand<IList<string>> ChooseLocatorCommand { get; }
    public ApplicationCommand EndMonitoringCommand { get; }
    public ApplicationCommand ShowWeightExceededInformationCommand { get; }
    public ApplicationCommand ShowVehicleAndBillingAccountInformationCommand { get; }

    public InProgressVM(
        ITimeConsumingOperationService timeConsumingOperationService,
        IETollNavigationService veldeRenNavigationService,
        IRideConfigurationService rideConfigurationService,
        IBackendCommunicationHelper backendCommunicationHelper,
        IMapper mapper,
        IZslObuService zslObuService,
        IVehicleActivationService vehicleActivationService,
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IRideConfigurationPopupsService rideConfigurationPopupsService,
        ILoadingPopupService loadingPopupService,
        IExecutionWrapper executionWrapper,
        IPageBehaviorService pageBehaviorService,
        IBatteryProvider batteryProvider,
        IParameterizablePopupCreator<GenericRideIssuePopup> parameterizableGenericRideIssuePopupCreator,
        ILoadingPopupModelCreator loadingPopupModelCreator)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _rideConfigurationService = rideConfigurationService;
        _mapper = mapper;
        _vehicleActivationService = vehicleActivationService;
        _popupNavigation = popupNavigation;
        _loadingPopupService = loadingPopupService;
        _pageBehaviorService = pageBehaviorService;
        _zslObuService = zslObuService;
        _batteryProvider = batteryProvider;
        _parameterizableGenericRideIssuePopupCreator = parameterizableGenericRideIssuePopupCreator;
        _loadingPopupModelCreator = loadingPopupModelCreator;

        GoToMessagesCommand = new ApplicationCommand(async () => await timeConsumingOperationService.PerformWithLoader(() => _veldeRenNavigationService.NavigateAsync("Messages")));
        // The status refresh runs only inside ExecuteWithNetworkRequiredAsync. The meaning of its
        // boolean arguments is defined by SetStatusAsync.
        RefreshCommand = new ApplicationCommand(async () => await executionWrapper.ExecuteWithNetworkRequiredAsync(() => backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true, true, false)));
        RechargeAccountCommand = new ApplicationCommand(async () => await _veldeRenNavigationService.NavigateAsync("BillingAccountRecharge", NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("BillingAccountDto", mapper.Map<BillingAccountDto>(_rideConfiguration.Vehicle.BillingAccount))), applicationFlow: ApplicationFlow.ZslObu));
        // Fetches the vehicles that can be monitored and turns a null result into an empty list,
        // so the chooser always gets a collection. A pick that comes back under the
        // SelectedVehicle key is handled by HandleNavigationParameters.
        ChangeVehicleCommand = new ApplicationCommand(async () => await _veldeRenNavigationService.NavigateAsync(Vehicle.ChooseVM.NavigationId, NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SkipSettingCurrentVehicle", true), NavigationParametersHelper.ValueIs("Vehicles", new ObservableCollection<Domain.Models.Backend.Status.Vehicle>(await zslObuService.GetVehiclesAvailableForMonitoringAsync() ?? new List<Domain.Models.Backend.Status.Vehicle>())))));
        // Passes the offered locators, the current locator and the current vehicle mapped back to
        // the backend model. HandleNavigationParameters expects the SelectedLocator and
        // LocatorsVehicle pair in return.
        ChooseLocatorCommand = new ApplicationCommand<IList<string>>(async locatorIds => await _veldeRenNavigationService.NavigateAsync(Locator.ChooseVM.NavigationId, NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("AvailableLocators", locatorIds), NavigationParametersHelper.ValueIs("SelectedLocator", _selectedLocator), NavigationParametersHelper.ValueIs("LocatorsVehicle", mapper.Map<Domain.Models.Backend.Status.Vehicle>(_rideConfiguration.Vehicle)))));
        // Only a confirmation popup is pushed here. The actual ending happens in
        // MonitoringFinishedCallback when the user confirms.
        EndMonitoringCommand = new ApplicationCommand(async () => await _popupNavigation.PushAsync(genericPopupCreator.Create(MonitoringFinishedCallback, Localization.EndZslObuMonitoring, Localization.Revert, Localization.AreYouSureYouWantToEndZslObuMonitoring, Localization.ActiveVehicleDataWillBeForgotten, "cancel_ride_light", darkThemeIcon: "cancel_ride_dark")));
        ShowWeightExceededInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowWeightExceededInformationAsync());
        // The callback `() => null` makes the Close button simply dismiss the information popup.
        ShowVehicleAndBillingAccountInformationCommand = new ApplicationCommand(async () => await popupNavigation.PushAsync(genericPopupCreator.Create(() => null, Localization.Close, null, $"{Localization.Attention}!", Localization.SelectedVehicleWillOnlyBeUsedToMonitorZslObu, "vehicle_and_billing_account_light", darkThemeIcon: "vehicle_and_billing_account_dark")));

        _rideConfigurationChangedHandler = async (_, rideConfiguration) => await SetStateAsync(rideConfiguration);
        // The handlers are detached before the popup appears, so no further events reach this view
        // model. Both the OK action and the cancel action go Home with the same arguments, so the
        // user leaves the screen either way.
        _monitoringFinishedForAirplaneModeHandler = async (_, _) =>
        {
            RemoveHandlers();
            await _popupNavigation.PushAsync(genericPopupCreator.Create(() => veldeRenNavigationService.NavigateAsync("Home", null, false, false, true, true), Localization.Ok, null, Localization.AirplaneMode, Localization.AirplaneModeMonitoringTermination, "airplane_mode_light", darkThemeIcon: "airplane_mode_dark", cancelAction: () => veldeRenNavigationService.NavigateAsync("Home", null, false, false, true, true)));
        };
    }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        // GetRideConfiguration may return null. SetStateAsync copes with this by using
        // null-conditional access and hiding the weight section.
        await SetStateAsync(_rideConfigurationService.GetRideConfiguration());

        await base.InitializeAsync(parameters);
    }

    public override async void OnNavigatedTo([NotNull] INavigationParameters parameters)
    {
        // Routes the hardware or navigation back button to the end-monitoring confirmation instead
        // of a plain back navigation.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() => EndMonitoringCommand.Execute());

        AttachIfNeeded();

        await ShowBatteryInformation();

        await HandleNavigationParameters(parameters);

        base.OnNavigatedTo(parameters);

        // Set only after the first full pass. ShowBatteryInformation checks it, so the low-battery
        // popup appears at most once per instance.
        _initialized = true;
    }

    /// <summary>
    /// Removing a handler before adding it keeps exactly one subscription per handler, however many
    /// times OnNavigatedTo runs. Removing a delegate that is not attached does nothing.
    /// </summary>
    private void AttachIfNeeded()
    {
        _rideConfigurationService.RideConfigurationChanged -= _rideConfigurationChangedHandler;
        _rideConfigurationService.RideConfigurationChanged += _rideConfigurationChangedHandler;

        _zslObuService.MonitoringFinishedForAirplaneModeEvent -= _monitoringFinishedForAirplaneModeHandler;
        _zslObuService.MonitoringFinishedForAirplaneModeEvent += _monitoringFinishedForAirplaneModeHandler;
    }

    /// <summary>
    /// Only the back action is removed here. The event subscriptions stay while other screens, such
    /// as the vehicle or locator chooser, are on top, so configuration changes keep updating this
    /// view model.
    /// </summary>
    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();

        base.OnNavigatedFrom(parameters);
    }

    /// <summary>
    /// Replaces the bound configuration and the shown locator, then decides whether the weight and
    /// trailer section applies.
    /// </summary>
    private async Task SetStateAsync(RideConfiguration rideConfiguration)
    {
        RideConfiguration = rideConfiguration;
        SelectedLocator = rideConfiguration?.MonitoringDeviceId;

        // A null configuration, a null vehicle or a null category makes the pattern match and
        // hides the section. For example, category 14 shows the section, and category 5 or a
        // missing vehicle hides it.
        if (RideConfiguration?.Vehicle?.Category is not (14 or 42))
        {
            IsWeightSectionVisible = false;
            return;
        }

        IsWeightSectionVisible = true;

        // Mirrors the stored WeightCategoryIncreased flag into the toggle. The first branch sets
        // the toggle only if it is not already set.
        if (RideConfiguration?.WeightCategoryIncreased == true && TravelingWithTrailer == false)
        {
            TravelingWithTrailer = true;
        }
        else if (_rideConfiguration?.WeightCategoryIncreased == false)
        {
            TravelingWithTrailer = false;
        }
    }

    /// <summary>
    /// Shows the loader first, then stores the changed configuration and activates the vehicle. On
    /// success the loader is simply hidden.
    /// </summary>
    private async Task UpdateWeightConfigurationAndActivateVehicle()
    {
        await _loadingPopupService.ShowLoaderAsync(_loadingPopupModelCreator.VehicleActivationInProgressPopup);

        _rideConfigurationService.SetRideConfiguration(RideConfiguration);

        await _vehicleActivationService.ActivateAsync(onActivationSucceeded: async () => await _loadingPopupService.HideLoaderAsync(), onActivationFailed: async () =>
        {
            // On failure the flag is flipped back and stored again, so the service holds the value
            // from before the toggle. TravelingWithTrailer itself is not reset here.
            _rideConfiguration.WeightCategoryIncreased = !_rideConfiguration.WeightCategoryIncreased;
            _rideConfigurationService.SetRideConfiguration(_rideConfiguration);
            await _loadingPopupService.HideLoaderAsync();
        });
    }

    private void RemoveHandlers()
    {
        _rideConfigurationService.RideConfigurationChanged -= _rideConfigurationChangedHandler;
        _zslObuService.MonitoringFinishedForAirplaneModeEvent -= _monitoringFinishedForAirplaneModeHandler;
    }

    /// <summary>
    /// The handlers are detached first, so events raised while or after monitoring finishes no
    /// longer reach this view model. Navigation to Home then clears the ZslObu flow.
    /// </summary>
    private async Task MonitoringFinishedCallback()
    {
        RemoveHandlers();

        _zslObuService.FinishMonitoring();

        await _veldeRenNavigationService.NavigateAsync("Home", applicationFlow: ApplicationFlow.ZslObu, clearApplicationFlow: true);
    }

    private async Task ShowBatteryInformation()
    {
        // The warning is shown only on the first navigation, only when the device is not charging,
        // and only below CommonConstants.BatteryThreshold.
        if (!_initialized && !_batteryProvider.IsBatteryCharging() && _batteryProvider.GetBatteryPercentage() < CommonConstants.BatteryThreshold)
        {
            await _popupNavigation.PushAsync(_parameterizableGenericRideIssuePopupCreator.Create(NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("Icon", "low_battery_light"), NavigationParametersHelper.ValueIs("DarkThemeIcon", "low_battery_dark"), NavigationParametersHelper.ValueIs("Title", global::Components.MAUI.Localization.LocalizationResourceManager.Instance["LowBattery"].ToString()), NavigationParametersHelper.ValueIs("Description", global::Components.MAUI.Localization.LocalizationResourceManager.Instance["BatteryLevelIsLow"].ToString()))));
        }
    }

    /// <summary>
    /// Applies the result of the vehicle chooser and the locator chooser. The vehicle is activated
    /// again only when the vehicle Id actually changed.
    /// </summary>
    private async Task HandleNavigationParameters(INavigationParameters parameters)
    {
        var vehicleChanged = false;

        if (parameters.ContainsKey("SelectedVehicle"))
        {
            var selectedVehicle = parameters.GetValue<Domain.Models.Backend.Status.Vehicle>("SelectedVehicle");
            var selectedVehicleZslBusinessIdList = selectedVehicle?.ZslBusinessIdList;

            // The number of ZSL business ids picks the path. With more than one, the user is sent
            // to the locator chooser and the configuration stays unchanged for now. With exactly
            // one, that id is adopted directly. With zero or a null list, nothing happens. For
            // example, ids ["A","B"] open the chooser, and ["A"] sets MonitoringDeviceId to "A".
            switch (selectedVehicleZslBusinessIdList?.Count)
            {
                case > 1:
                    await _veldeRenNavigationService.NavigateAsync(Locator.ChooseVM.NavigationId, NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("AvailableLocators", selectedVehicle.ZslBusinessIdList), NavigationParametersHelper.ValueIs("LocatorsVehicle", selectedVehicle)));
                    break;
                case 1:
                {
                    // Picking the same vehicle again still refreshes its data and device id, but
                    // it skips reactivation.
                    if (selectedVehicle.Id != RideConfiguration.Vehicle.Id)
                    {
                        vehicleChanged = true;
                    }

                    RideConfiguration.Vehicle = _mapper.Map<Domain.Models.RideConfiguration.Vehicle>(selectedVehicle);
                    RideConfiguration.MonitoringDeviceId = selectedVehicle.ZslBusinessIdList.First();

                    // The properties of the same RideConfiguration object are changed in place, so
                    // SetProperty would see the same reference and stay silent. This call notifies
                    // the bindings explicitly.
                    RaisePropertyChanged(nameof(RideConfiguration));

                    // Stores the updated configuration in the service so that other consumers see
                    // the new vehicle and device.
                    _rideConfigurationService.SetRideConfiguration(RideConfiguration);
                    break;
                }
            }

            if (vehicleChanged)
            {
                //? The route id could be changed, during a drive, when the vehicle has more than 1 monitoring device. Whether the vehicle is changed and due to the fact that just sending a recharge match will not update it on the RTC, the selected vehicle must be activated again.
                await _vehicleActivationService.ActivateAsync(null, null);
            }
        }

        // Both keys are required; the locator choice always hands back the vehicle it was made for.
        if (parameters.ContainsKey("SelectedLocator") && parameters.ContainsKey("LocatorsVehicle"))
        {
            // The vehicle comes back with the locator, so a locator picked for a different vehicle
            // also switches the vehicle.
            var locatorsVehicle = parameters.GetValue<Domain.Models.Backend.Status.Vehicle>("LocatorsVehicle");

            if (locatorsVehicle.Id != RideConfiguration.Vehicle.Id)
            {
                vehicleChanged = true;
            }

            RideConfiguration.Vehicle = _mapper.Map<Domain.Models.RideConfiguration.Vehicle>(locatorsVehicle);
            // The locator returned by the chooser becomes the monitoring device id and overwrites
            // any previous one.
            RideConfiguration.MonitoringDeviceId = parameters.GetValue<string>("SelectedLocator");

            RaisePropertyChanged(nameof(RideConfiguration));

            _rideConfigurationService.SetRideConfiguration(RideConfiguration);

            if (vehicleChanged)
            {
                // Activation here passes no callbacks, so no loader is shown and a failure is not
                // reverted.
                await _vehicleActivationService.ActivateAsync(null, null);
            }
        }
    }
}
