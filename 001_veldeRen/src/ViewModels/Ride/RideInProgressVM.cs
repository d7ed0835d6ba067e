/*
 * Shows a running ride from the RideConfiguration held by the ride configuration service. SetState
 * derives every displayed flag, the first active SENT item, the SENT vehicle and the title from
 * that configuration and from the ride service's in-progress flags. It runs on Initialize, on each
 * RideConfigurationChanged event, and after the tolled part is started or finished mid-ride.
 * OnNavigatedTo subscribes to configuration changes and to security terminations and handles the
 * vehicle chooser's result. GoToSummaryAsync unsubscribes both and moves to the summary with a
 * cleared stack, taking the ride's SENT items and any termination reason. Switching tolled on goes
 * through the vehicle chooser; switching it off and finishing the ride go through confirmation
 * popups.
 */
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using Components.MAUI.Localization;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.SystemState;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels.Sent;
using StatusVehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;
using RideVehicle = veldeRen.Domain.Models.RideConfiguration.Vehicle;

namespace veldeRen.ViewModels.Ride;

/// <summary>
/// The ride screen: shows the running ride (tolled part, SENT applications, timer, system state)
/// and lets the driver switch the tolled part, declare a trailer and finish the ride.
/// </summary>
public class RideInProgressVM : RideBindableBase
{
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly IRidePopupsService _ridePopupsService;
    private readonly ISentListProvider _sentListProvider;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly IMapper _mapper;
    /// <summary>
    /// The handlers are kept in fields so the same delegate can be removed later. A fresh lambda
    /// passed to -= would not match the subscribed one.
    /// </summary>
    private readonly EventHandler<RideConfiguration> _rideConfigurationChangedHandler;
    private readonly EventHandler<EnvironmentIntegrityBreakType> _rideFinishedForSecurityReasonsHandler;

    private string _title;
    private bool _showSentVehicle;
    private Model.Sent.SentVehicle _sentVehicle;
    private RideConfiguration _rideConfiguration;
    private bool _isTolledOptionVisible;
    private bool _isTolled;
    private bool _isWeightSectionVisible;
    private bool _travelingWithTrailer;
    private SentItem _firstActiveSentItem;
    /// <summary>
    /// Starts true; only FinishRideAsync sets it to false.
    /// </summary>
    private bool _canEndRideCommandExecute = true;

    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    public bool ShowSentVehicle
    {
        get => _showSentVehicle;
        set => SetProperty(ref _showSentVehicle, value);
    }

    public Model.Sent.SentVehicle SentVehicle
    {
        get => _sentVehicle;
        set => SetProperty(ref _sentVehicle, value);
    }

    public IRideService RideService { get; }

    public RideConfiguration RideConfiguration
    {
        get => _rideConfiguration;
        set => SetProperty(ref _rideConfiguration, value);
    }

    public bool IsTolledOptionVisible
    {
        get => _isTolledOptionVisible;
        set => SetProperty(ref _isTolledOptionVisible, value);
    }

    public bool IsTolled
    {
        get => _isTolled;
        set => SetProperty(ref _isTolled, value);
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

    public SentItem FirstActiveSentItem
    {
        get => _firstActiveSentItem;
        set => SetProperty(ref _firstActiveSentItem, value);
    }

    /// <summary>
    /// False while the ride is being finished, so the finish button cannot be tapped twice.
    /// </summary>
    public bool CanEndRideCommandExecute
    {
        get => _canEndRideCommandExecute;
        set => SetProperty(ref _canEndRideCommandExecute, value);
    }

    public ApplicationCommand RechargeCommand { get; }
    public ApplicationCommand HandleTolledSwitchCommand { get; }
    public ApplicationCommand ShowWeightInformationCommand { get; }
    public ApplicationCommand HandleTravelingWithTrailerSwitchCommand { get; }
    public ApplicationCommand GoToMapWithLocationsCommand { get; }
    public ApplicationCommand ShowSentListCommand { get; }
    public ApplicationCommand<SentItem> OpenSentDetailsCommand { get; }
    public ApplicationCommand GoToSentDetailsCommand { get; }
    public ApplicationCommand ShowSystemInfoCommand { get; }

    public RideInProgressVM(
        IETollNavigationService veldeRenNavigationService,
        ITimeConsumingOperationService timeConsumingOperationService,
        IETollPopupNavigationService popupNavigation,
        IRideService rideService,
        IRideConfigurationService rideConfigurationService,
        IRidePopupsService ridePopupsService,
        IRideConfigurationPopupsService rideConfigurationPopupsService,
        ISentListProvider sentListProvider,
        IPopupCreator<SystemStatePopup> systemStatePopupCreator,
        IPageBehaviorService pageBehaviorService,
        IMapper mapper)
        : base(veldeRenNavigationService, timeConsumingOperationService)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _popupNavigation = popupNavigation;
        _rideConfigurationService = rideConfigurationService;
        _ridePopupsService = ridePopupsService;
        _sentListProvider = sentListProvider;
        _pageBehaviorService = pageBehaviorService;
        _mapper = mapper;
        RideService = rideService;

        RechargeCommand = new ApplicationCommand(async () =>
        {
            // Recharge needs the billing account of the ride's vehicle, so it does nothing in a
            // ride without a tolled vehicle.
            if (RideConfiguration?.Vehicle?.BillingAccount is null)
                return;

            // The recharge runs inside the Ride flow.
            await veldeRenNavigationService.NavigateAsync("BillingAccountRecharge",
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("BillingAccountDto", mapper.Map<BillingAccountDto>(RideConfiguration.Vehicle.BillingAccount))),
                applicationFlow: ApplicationFlow.Ride);
        });
        HandleTolledSwitchCommand = new ApplicationCommand(async () => await HandleTolledSwitchAsync());
        ShowWeightInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowWeightExceededInformationAsync());
        HandleTravelingWithTrailerSwitchCommand = new ApplicationCommand(async () =>
        {
            // The switch has already moved; confirming stores the new declaration, cancelling
            // moves it back.
            var travelingWithTrailer = TravelingWithTrailer;
            // The value is captured before the popup, so both branches use the state the user
            // chose. Example: switched on, confirm stores true through
            // SetWeightCategoryIncreasedAsync, while cancel sets the switch back to false.
            await ridePopupsService.AskIfWantToChangeTravelingWithTrailer(
                async () => await rideService.SetWeightCategoryIncreasedAsync(travelingWithTrailer),
                () =>
                {
                    TravelingWithTrailer = !travelingWithTrailer;
                    return Task.CompletedTask;
                },
                travelingWithTrailer);
        });
        GoToMapWithLocationsCommand = new ApplicationCommand(async () => await veldeRenNavigationService.NavigateAsync(nameof(Views.Ride.OngoingRideMap)));
        ShowSentListCommand = new ApplicationCommand(async () => await veldeRenNavigationService.NavigateAsync(ListOfActiveVM.NavigationId));
        OpenSentDetailsCommand = new ApplicationCommand<SentItem>(async sentItem => await ridePopupsService.ShowSentDetailsActionsAsync(sentItem));
        GoToSentDetailsCommand = new ApplicationCommand(async () =>
        {
            if (FirstActiveSentItem is null)
                return;

            await veldeRenNavigationService.NavigateAsync(DetailsVM.NavigationId,
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SentDetails", mapper.Map<SentModel>(FirstActiveSentItem))));
        });
        ShowSystemInfoCommand = new ApplicationCommand(async () => await popupNavigation.PushAsync(systemStatePopupCreator.Create()));
        // FinishRideAsync runs only on confirmation. A null ride type is treated as Tolled for the
        // prompt.
        EndRideCommand = new ApplicationCommand(async () => await ridePopupsService.AskIfWantToFinishRideAsync(
            FinishRideAsync,
            rideService.RideConfigurationType ?? RideConfigurationType.Tolled));

        // Any new configuration from the service redraws the whole screen through SetState.
        _rideConfigurationChangedHandler = (_, rideConfiguration) => SetState(rideConfiguration);
        // A ride ended for a security reason goes straight to the summary, carrying that reason.
        _rideFinishedForSecurityReasonsHandler = async (_, terminationReason) => await GoToSummaryAsync(terminationReason);
    }

    public override void Initialize(INavigationParameters parameters)
    {
        // The first state comes from the configuration stored in the service before navigation
        // reaches this page.
        SetState(_rideConfigurationService.GetRideConfiguration());
        base.Initialize(parameters);
    }

    public override async void OnNavigatedTo([NotNull] INavigationParameters parameters)
    {
        // The hardware back button asks to finish the ride instead of leaving the screen.
        _pageBehaviorService.InsertPageCustomBackButtonAction(EndRideCommand.Execute);

        // Removing before adding leaves exactly one subscription, although OnNavigatedTo runs
        // every time the page is shown again. The handlers are removed only in GoToSummaryAsync,
        // not in OnNavigatedFrom, so updates still arrive while another page is on top.
        _rideConfigurationService.RideConfigurationChanged -= _rideConfigurationChangedHandler;
        _rideConfigurationService.RideConfigurationChanged += _rideConfigurationChangedHandler;
        RideService.RideFinishedForSecurityReasonsEvent -= _rideFinishedForSecurityReasonsHandler;
        RideService.RideFinishedForSecurityReasonsEvent += _rideFinishedForSecurityReasonsHandler;

        // The vehicle chooser, opened when the tolled part is switched on, returns here.
        if (parameters.ContainsKey("SelectedVehicle"))
        {
            var vehicle = parameters.GetValue<StatusVehicle>("SelectedVehicle");
            // On success the state is reloaded from the service. On failure the switch goes back
            // off.
            await RideService.StartTolledInMixedRideAsync(vehicle,
                () => SetState(_rideConfigurationService.GetRideConfiguration()),
                () => IsTolled = false);
        }
        else if (parameters.ContainsKey("SelectVehicleCanceled"))
        {
            // A cancelled chooser puts the switch back to whatever the ride service reports.
            IsTolled = RideService.TolledRideInProgress;
        }

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }

    private void SetState(RideConfiguration rideConfiguration)
    {
        RideConfiguration = rideConfiguration;

        IsTolled = RideService.TolledRideInProgress;
        // The tolled part can be switched on and off only within a ride that also carries SENT.
        IsTolledOptionVisible = RideService.SentRideInProgress;
        // The weight section needs a running tolled part and a vehicle category of 14 or 42. A
        // null configuration or vehicle hides it.
        IsWeightSectionVisible = RideService.TolledRideInProgress && rideConfiguration?.Vehicle?.Category is 14 or 42;
        // A null configuration or flag counts as no trailer.
        TravelingWithTrailer = rideConfiguration?.WeightCategoryIncreased == true;

        // Walks the groups in list order and skips null groups and groups with null Items. It
        // takes the first item whose status is Active, or null if there is none.
        FirstActiveSentItem = rideConfiguration?.SENTConfig?.SentList?
            .Where(x => x?.Items is not null)
            .SelectMany(x => x.Items)
            .FirstOrDefault(x => x.SentStatus == (int)SentStatus.Active);

        // A SENT-only ride has no tolled vehicle card; the SENT vehicle is shown instead.
        ShowSentVehicle = RideService.SentRideInProgress && !RideService.TolledRideInProgress && FirstActiveSentItem?.Vehicle is not null;
        // Filled only when ShowSentVehicle is true, so FirstActiveSentItem and its Vehicle are
        // non-null here. The geolocator number may still be null.
        SentVehicle = ShowSentVehicle
            ? new Model.Sent.SentVehicle
            {
                LicensePlateNumber = FirstActiveSentItem.Vehicle.LicensePlateNumber,
                GeolocatorNumber = FirstActiveSentItem.Vehicle.Geolocator?.Number
            }
            : null;

        // A null or Tolled ride type shows the tolled title. Mixed joins both localized titles
        // with " + ".
        Title = RideService.RideConfigurationType switch
        {
            RideConfigurationType.Sent => LocalizationResourceManager.Instance["SentRide"].ToString(),
            RideConfigurationType.Mixed => $"{LocalizationResourceManager.Instance["TolledRide"]} + {LocalizationResourceManager.Instance["SentRide"]}",
            _ => LocalizationResourceManager.Instance["TolledRide"].ToString()
        };
    }

    private async Task HandleTolledSwitchAsync()
    {
        // The switch binding has already changed IsTolled. If it matches the ride service, this
        // call came from SetState or a reset, and there is nothing to do.
        if (IsTolled == RideService.TolledRideInProgress)
            return;

        if (IsTolled)
        {
            // Switching on needs a vehicle; the chooser returns it as SelectedVehicle.
            await _veldeRenNavigationService.NavigateAsync(Vehicle.ChooseVM.NavigationId,
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SetAndReturnCurrentVehicle", true)),
                applicationFlow: ApplicationFlow.AddVehicleToActiveIncident);
            // The tolled part is started later, in OnNavigatedTo, when the chooser returns with
            // SelectedVehicle or SelectVehicleCanceled.
            return;
        }

        // Switching off asks first. Confirm finishes only the tolled part and redraws from the
        // stored configuration; cancel turns the switch back on.
        await _ridePopupsService.AskIfWantToFinishRideAsync(async () =>
        {
            await RideService.FinishTolledInMixedRideAsync();
            SetState(_rideConfigurationService.GetRideConfiguration());
        }, RideConfigurationType.Tolled, () =>
        {
            IsTolled = true;
            return Task.CompletedTask;
        });
    }

    private async Task FinishRideAsync()
    {
        // Nothing sets this back to true, because after finishing the page is left for the
        // summary.
        CanEndRideCommandExecute = false;
        await RideService.FinishRideAsync();
        await GoToSummaryAsync(null);
    }

    private async Task GoToSummaryAsync(EnvironmentIntegrityBreakType? terminationReason)
    {
        // Both handlers are dropped before navigating, so no later event reaches this page or
        // starts a second summary navigation.
        _rideConfigurationService.RideConfigurationChanged -= _rideConfigurationChangedHandler;
        RideService.RideFinishedForSecurityReasonsEvent -= _rideFinishedForSecurityReasonsHandler;

        // The ride's SENT items go to the summary under "SentList", where RideSummaryVM uses them
        // to open application details.
        var parameters = NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SentList", _sentListProvider.GetSentItemsFromRideConfiguration()));
        // Only a security termination adds a reason; a normal finish passes null, and the key is
        // left out.
        if (terminationReason is not null)
            parameters.Add("TerminationReason", terminationReason.Value);

        await _veldeRenNavigationService.NavigateAsync(nameof(Views.Ride.RideSummary), parameters, clearNavigationStack: true, clearApplicationFlow: true);
    }
}
