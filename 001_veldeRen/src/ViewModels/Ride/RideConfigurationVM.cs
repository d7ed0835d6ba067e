/*
 * Runs the ride configuration screen. InitializeAsync reads the status and the application context
 * to decide which ride kinds (tolled, SENT) to offer, and preselects one of them. OnNavigatedTo
 * then takes back the results of the vehicle chooser, the recharge flow and the SENT selection
 * list. Every setter that affects the choice calls RefreshStartRideEnabled, so the start button
 * always matches the current vehicle, ride kinds and selected SENT applications. StartRideAsync
 * checks the device environment and shows a loader. It stores the flags and a RideConfiguration
 * built from the screen state in the ride configuration service, then asks the ride service to
 * start, with callbacks for success, vehicle problems and failure. InitialStateChanged tells the
 * back prompt whether the user has changed anything.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.Models;
using veldeRen.Application.Models.Sent;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Helpers;
using veldeRen.Model.Sent;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels.Sent;
using StatusVehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;
using RideVehicle = veldeRen.Domain.Models.RideConfiguration.Vehicle;

namespace veldeRen.ViewModels.Ride;

/// <summary>
/// Ride configuration screen: the driver picks a tolled ride (vehicle, billing account, trailer),
/// a SENT ride (SENT applications) or both, and starts the ride.
/// </summary>
public class RideConfigurationVM : RideBindableBase
{
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IRideConfigurationPopupsService _rideConfigurationPopupsService;
    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly IRideService _rideService;
    private readonly IBackendCommunicationHelper _backendCommunicationHelper;
    private readonly IExecutionWrapper _executionWrapper;
    private readonly IApplicationContext _applicationContext;
    private readonly IStatusProvider _statusProvider;
    private readonly ILoadingPopupService _loadingPopupService;
    private readonly ILoadingPopupModelCreator _loadingPopupModelCreator;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly IEnvironmentIntegrityService _environmentIntegrityService;
    private readonly IMapper _mapper;
    private readonly IRideConfigurationHelper _rideConfigurationHelper;
    private readonly IRidePopupsService _ridePopupsService;
    private readonly ISettings _settings;
    private readonly IBatteryProvider _batteryProvider;
    /// <summary>
    /// The whole SENT list from the last return of the selection screen, with selected and
    /// unselected items. SelectedSents keeps only the selected ones for display, while
    /// BuildRideConfiguration sends this full list. It is empty until a list comes back, so a
    /// configuration built before then has no SENT applications.
    /// </summary>
    private List<SelectableSentListItemGroup> _sentGroups = [];

    private StatusVehicle _selectedVehicle;
    private bool _isTolled;
    private bool _isSent;
    private bool _isTolledRideOptionVisible;
    private bool _isSentRideOptionVisible;
    private bool _isTolledOptionEnabled;
    private bool _isSentOptionEnabled;
    private bool _isWeightSectionVisible;
    private bool _travelingWithTrailer;
    private bool _isStartRideEnabled;
    private ObservableCollection<SentListItemGroup> _selectedSents = [];

    public StatusVehicle SelectedVehicle
    {
        get => _selectedVehicle;
        set
        {
            // While IsInitialized is false, the preset values set during initialization do not
            // mark the configuration as edited. After that, any different vehicle does.
            if (IsInitialized && value != _selectedVehicle)
                InitialStateChanged = true;

            // The lines after SetProperty run even when the same vehicle is assigned again.
            // Reassigning it, as OnNavigatedTo does after a payment, still clears
            // TravelingWithTrailer. A null vehicle hides the weight section.
            SetProperty(ref _selectedVehicle, value);
            // A new vehicle starts without a trailer; the weight declaration is offered only for
            // the categories 14 and 42.
            TravelingWithTrailer = false;
            IsWeightSectionVisible = value?.Category is 14 or 42;
            RefreshStartRideEnabled();
        }
    }

    public bool IsTolled
    {
        get => _isTolled;
        set
        {
            if (IsInitialized && value != _isTolled)
                InitialStateChanged = true;

            SetProperty(ref _isTolled, value);
            // TolledSectionVisible has no setter, so its change notice has to be raised here
            // whenever IsTolled is set.
            RaisePropertyChanged(nameof(TolledSectionVisible));
            RefreshStartRideEnabled();
        }
    }

    public bool IsSent
    {
        get => _isSent;
        set
        {
            if (IsInitialized && value != _isSent)
                InitialStateChanged = true;

            SetProperty(ref _isSent, value);
            // SentSectionVisible is only a view of IsSent, so its change notice is raised here by
            // hand.
            RaisePropertyChanged(nameof(SentSectionVisible));
            RefreshStartRideEnabled();
        }
    }

    public bool TolledSectionVisible => IsTolled;

    public bool SentSectionVisible => IsSent;

    public bool IsTolledRideOptionVisible
    {
        get => _isTolledRideOptionVisible;
        set => SetProperty(ref _isTolledRideOptionVisible, value);
    }

    public bool IsSentRideOptionVisible
    {
        get => _isSentRideOptionVisible;
        set => SetProperty(ref _isSentRideOptionVisible, value);
    }

    public bool IsTolledOptionEnabled
    {
        get => _isTolledOptionEnabled;
        set => SetProperty(ref _isTolledOptionEnabled, value);
    }

    public bool IsSentOptionEnabled
    {
        get => _isSentOptionEnabled;
        set => SetProperty(ref _isSentOptionEnabled, value);
    }

    public bool IsWeightSectionVisible
    {
        get => _isWeightSectionVisible;
        set => SetProperty(ref _isWeightSectionVisible, value);
    }

    public bool TravelingWithTrailer
    {
        get => _travelingWithTrailer;
        set => SetProperty(ref _travelingWithTrailer, value);
    }

    public bool IsStartRideEnabled
    {
        get => _isStartRideEnabled;
        set => SetProperty(ref _isStartRideEnabled, value);
    }

    /// <summary>
    /// The SENT applications chosen for the ride, grouped by vehicle plate.
    /// </summary>
    public ObservableCollection<SentListItemGroup> SelectedSents
    {
        get => _selectedSents;
        set
        {
            // Only replacing the collection refreshes the start button. Items added to the current
            // collection would not, because only this setter calls RefreshStartRideEnabled.
            SetProperty(ref _selectedSents, value);
            RefreshStartRideEnabled();
        }
    }

    public ApplicationCommand GoBackCommand { get; }
    public ApplicationCommand ChangeVehicleCommand { get; }
    public ApplicationCommand RechargeCommand { get; }
    public ApplicationCommand SelectSentCommand { get; }
    public ApplicationCommand ShowAvailableRideTypesInformationCommand { get; }
    public ApplicationCommand ShowVehicleAndBillingAccountInformationCommand { get; }
    public ApplicationCommand ShowWeightExceededInformationCommand { get; }

    public RideConfigurationVM(
        IETollNavigationService veldeRenNavigationService,
        ITimeConsumingOperationService timeConsumingOperationService,
        IRideConfigurationPopupsService rideConfigurationPopupsService,
        IRideConfigurationService rideConfigurationService,
        IRideService rideService,
        IBackendCommunicationHelper backendCommunicationHelper,
        IExecutionWrapper executionWrapper,
        IApplicationContext applicationContext,
        IStatusProvider statusProvider,
        ILoadingPopupService loadingPopupService,
        ILoadingPopupModelCreator loadingPopupModelCreator,
        IPageBehaviorService pageBehaviorService,
        IEnvironmentIntegrityService environmentIntegrityService,
        IMapper mapper,
        IRideConfigurationHelper rideConfigurationHelper,
        IRidePopupsService ridePopupsService,
        ISettings settings,
        IBatteryProvider batteryProvider)
        : base(veldeRenNavigationService, timeConsumingOperationService)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _rideConfigurationPopupsService = rideConfigurationPopupsService;
        _rideConfigurationService = rideConfigurationService;
        _rideService = rideService;
        _backendCommunicationHelper = backendCommunicationHelper;
        _executionWrapper = executionWrapper;
        _applicationContext = applicationContext;
        _statusProvider = statusProvider;
        _loadingPopupService = loadingPopupService;
        _loadingPopupModelCreator = loadingPopupModelCreator;
        _pageBehaviorService = pageBehaviorService;
        _environmentIntegrityService = environmentIntegrityService;
        _mapper = mapper;
        _rideConfigurationHelper = rideConfigurationHelper;
        _ridePopupsService = ridePopupsService;
        _settings = settings;
        _batteryProvider = batteryProvider;

        // The edited flag is read when the command runs, not when it is built, so the prompt sees
        // the latest value.
        GoBackCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.AskIfWantToCancelConfigurationAsync(InitialStateChanged));
        // The chooser sets the chosen vehicle as the current one and returns it as SelectedVehicle.
        ChangeVehicleCommand = new ApplicationCommand(async () => await veldeRenNavigationService.NavigateAsync(Vehicle.ChooseVM.NavigationId,
            NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SetAndReturnCurrentVehicle", true))));
        RechargeCommand = new ApplicationCommand(async () =>
        {
            // Without a vehicle there is no billing account to recharge, so the command does
            // nothing.
            if (SelectedVehicle is null)
                return;

            // The recharge runs in the RideConfiguration flow. On the way back, OnNavigatedTo
            // looks for a PaymentResult parameter to refresh the vehicle.
            await veldeRenNavigationService.NavigateAsync("BillingAccountRecharge",
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("BillingAccountDto", mapper.Map<BillingAccountDto>(SelectedVehicle.BillingAccount))),
                applicationFlow: ApplicationFlow.RideConfiguration);
        });
        // The SENT list is fetched from the backend before navigating, and only inside the
        // network-required wrapper. The selection screen sends the list back under
        // SentListNavigationParameter, which OnNavigatedTo handles.
        SelectSentCommand = new ApplicationCommand(async () => await executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            var sentResult = await backendCommunicationHelper.GetSentAsync();
            await veldeRenNavigationService.NavigateAsync(nameof(Views.Sent.SelectableSentList),
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs(SelectableSentListVM.SentListNavigationParameter, sentResult)));
        }, true));
        ShowAvailableRideTypesInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowAvailableRideTypesInformationAsync());
        ShowVehicleAndBillingAccountInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowVehicleAndBillingAccountInformation());
        ShowWeightExceededInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowWeightExceededInformationAsync());
        // StartRideCommand is not declared in this class, so it comes from the base class; this
        // screen fills it with StartRideAsync.
        StartRideCommand = new ApplicationCommand(async () => await StartRideAsync());
    }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        // The status may be null; SentActivated is then treated as false and SENT is not offered.
        var status = _statusProvider.GetStatus();

        // A tolled ride needs a vehicle, a SENT ride needs SENT enabled for the user; when only
        // one kind is possible it is switched on and cannot be switched off.
        IsTolledRideOptionVisible = _applicationContext.AnyVehiclesExists;
        IsSentRideOptionVisible = status?.SentActivated == true;
        // Each switch is editable only when both kinds are offered. With vehicles and SENT: both
        // are visible and enabled, tolled is on and SENT is off. With vehicles only: tolled is
        // visible, locked and on. With SENT only: SENT is visible, locked and on. With neither:
        // both are hidden and off, so start stays disabled.
        IsTolledOptionEnabled = IsTolledRideOptionVisible && IsSentRideOptionVisible;
        IsSentOptionEnabled = IsTolledRideOptionVisible && IsSentRideOptionVisible;
        IsTolled = IsTolledRideOptionVisible;
        IsSent = !IsTolledRideOptionVisible && IsSentRideOptionVisible;

        // The current vehicle from the context is the default choice. It may be null, which keeps
        // start disabled while tolled is chosen.
        SelectedVehicle = _applicationContext.CurrentVehicle;

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo([NotNull] INavigationParameters parameters)
    {
        // The custom back action is registered each time the page is shown and removed in
        // OnNavigatedFrom, so the two calls stay paired.
        _pageBehaviorService.InsertPageCustomBackButtonAction(GoBackCommand.Execute);

        // The vehicle chooser opened by ChangeVehicleCommand sends its pick back under this key.
        if (parameters.ContainsKey("SelectedVehicle"))
            SelectedVehicle = parameters.GetValue<StatusVehicle>("SelectedVehicle");

        // Returning from a payment shows the vehicle as the refreshed status has it.
        if (parameters.ContainsKey("PaymentResult") && SelectedVehicle is not null)
            SelectedVehicle = _statusProvider.GetStatus()?.Vehicles?.FirstOrDefault(x => x.Id == SelectedVehicle.Id) ?? SelectedVehicle;

        if (parameters.ContainsKey(SelectableSentListVM.SentListNavigationParameter))
        {
            // The list comes back whole; only the selected applications are kept, in their groups.
            var sentGroups = _sentGroups = parameters.GetValue<List<SelectableSentListItemGroup>>(SelectableSentListVM.SentListNavigationParameter);
            // Example: group A has two items with one selected, and group B has one unselected
            // item. SelectedSents then holds only group A with its single item, and B is dropped
            // as empty.
            SelectedSents = new ObservableCollection<SentListItemGroup>(sentGroups
                .Select(group => new SentListItemGroup(group.Name, group.Where(x => x.IsSelected).Select(x => x.SentModel)))
                .Where(group => group.Count > 0));
            // Set directly because the SelectedSents setter does not mark edits. Any return from
            // the list counts as a change, even with the same selection.
            InitialStateChanged = true;
        }

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Removes the back action registered in OnNavigatedTo, so it does not stay active on the
        // next page.
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }

    /// <summary>
    /// Example: tolled on with a vehicle and SENT off gives true. SENT on with a null or empty
    /// SelectedSents gives false, because a null Count compared with 0 is false. Both off gives
    /// false.
    /// </summary>
    private void RefreshStartRideEnabled()
        => IsStartRideEnabled = (IsTolled || IsSent)
                                && (!IsTolled || SelectedVehicle is not null)
                                && (!IsSent || SelectedSents?.Count > 0);

    private RideConfiguration BuildRideConfiguration()
    {
        // Both on gives Mixed, only SENT gives Sent, and every other case, including neither,
        // gives Tolled.
        var type = IsTolled && IsSent ? RideConfigurationType.Mixed : IsSent ? RideConfigurationType.Sent : RideConfigurationType.Tolled;

        // The timestamp is UTC Unix time in milliseconds. The vehicle and the trailer flag are
        // filled only for a tolled part, so a SENT-only configuration has no vehicle.
        return new RideConfiguration
        {
            DuringRide = true,
            Type = (int)type,
            Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Vehicle = IsTolled ? _mapper.Map<RideVehicle>(SelectedVehicle) : null,
            WeightCategoryIncreased = IsTolled && TravelingWithTrailer,
            // RideService.RestoreRideAsync takes a SENT configuration for a SENT part of the ride: every
            // application of the list, the selected ones active (started with the ride), the others to activate later.
            SENTConfig = IsSent
                ? _rideConfigurationHelper.CreateSentConfiguration(_sentGroups.Select(group =>
                {
                    // Each group is rebuilt with its Name as the plate number and keeps each
                    // item's IsSelected flag. The helper therefore gets the full list, not just
                    // SelectedSents.
                    var dto = new GroupedSentListDto { LicensePlateNumber = group.Name };
                    dto.AddRange(group.Select(x => new SelectableSentDto { SentModel = x.SentModel, IsSelected = x.IsSelected }));
                    return dto;
                }).ToList()).SENTConfig
                : null
        };
    }

    private async Task StartRideAsync()
    {
        // The full check (airplane mode, battery saver, GPS, mock location) shows its own popup
        // and refuses the start.
        if (await _environmentIntegrityService.IsIntegrityViolatedAsync(false))
            return;

        // Everything after the integrity check needs the network. The loader is shown first and is
        // hidden in each of the three start callbacks.
        await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            await _loadingPopupService.ShowLoaderAsync(_loadingPopupModelCreator.VehicleActivationInProgressPopup);

            // RideService.StartRideAsync gets no configuration argument, so the flags and the
            // built configuration are stored in the ride configuration service before it is
            // called.
            _rideConfigurationService.IsTolled = IsTolled;
            _rideConfigurationService.IsSent = IsSent;
            _rideConfigurationService.SetRideConfiguration(BuildRideConfiguration());

            // The callbacks are, in order: success, a vehicle availability problem, and a third
            // case that only hides the loader.
            await _rideService.StartRideAsync(
                async (_, _) =>
                {
                    // Clearing the navigation stack removes this screen, so back cannot return to
                    // the configuration once the ride runs. The loader is hidden only after the
                    // navigation.
                    await _veldeRenNavigationService.NavigateAsync("RideInProgress", clearNavigationStack: true, applicationFlow: ApplicationFlow.Ride);
                    await _loadingPopupService.HideLoaderAsync();
                    // The popup asks to connect the charger, so a charging phone is not asked.
                    if (!_settings.SkipChargerRecommendation && !_batteryProvider.IsBatteryCharging())
                        await _ridePopupsService.ShowChargerRecommendationInfoAsync();
                },
                async (_, vehicleAvailabilityStatus) =>
                {
                    await _loadingPopupService.HideLoaderAsync();
                    // VehicleChanged gets its own warning; any other availability status shows the
                    // missing vehicle warning.
                    if (vehicleAvailabilityStatus == VehicleAvailabilityStatus.VehicleChanged)
                        await _rideConfigurationPopupsService.ShowVehicleChangedWarningAsync();
                    else
                        await _rideConfigurationPopupsService.ShowMissingVehicleWarningAsync();
                },
                async (_, _) => await _loadingPopupService.HideLoaderAsync());
        });
    }
}
