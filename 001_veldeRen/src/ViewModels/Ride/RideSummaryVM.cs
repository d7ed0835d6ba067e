/*
 * Shows the summary page after a ride. InitializeAsync takes the SENT list passed under "SentList"
 * and loads the last ride from the ride history service. If a TerminationReason was passed, it
 * shows the termination popup after loading ends. IsTolled and IsSent follow the history entry's
 * type and are announced again whenever RideHistoryModel is set. Going back, by command or
 * hardware button, goes Home with the stack and the application flow cleared.
 */
using AutoMapper;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Domain.Models.RideHistory;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels.Sent;

namespace veldeRen.ViewModels.Ride;

/// <summary>
/// Summary of the ride just finished: the last ride history entry with its events, and the SENT
/// applications it carried.
/// </summary>
public class RideSummaryVM : VeldeRenBindableBase
{
    private readonly IRideHistoryService _rideHistoryService;
    private readonly IRidePopupsService _ridePopupsService;
    private readonly IPageBehaviorService _pageBehaviorService;

    private RideHistoryModel _rideHistoryModel;
    /// <summary>
    /// Starts as an empty list, so detail lookups still work when no list was passed.
    /// </summary>
    private IList<SentItem> _sentList = new List<SentItem>();

    public RideHistoryModel RideHistoryModel
    {
        get => _rideHistoryModel;
        set
        {
            SetProperty(ref _rideHistoryModel, value);
            RaisePropertyChanged(nameof(IsTolled));
            RaisePropertyChanged(nameof(IsSent));
        }
    }

    /// <summary>
    /// A Mixed ride counts as both tolled and SENT; a null model counts as neither.
    /// </summary>
    public bool IsTolled => RideHistoryModel?.Type is RideConfigurationType.Tolled or RideConfigurationType.Mixed;

    public bool IsSent => RideHistoryModel?.Type is RideConfigurationType.Sent or RideConfigurationType.Mixed;

    public ApplicationCommand GoBackCommand { get; }

    /// <summary>
    /// Opens the SENT application an event names (its number is the event's body).
    /// </summary>
    public ApplicationCommand<RideHistoryEvent> GoToSentDetailsCommand { get; }

    public RideSummaryVM(IRideHistoryService rideHistoryService,
        IRidePopupsService ridePopupsService,
        IETollNavigationService veldeRenNavigationService,
        IPageBehaviorService pageBehaviorService,
        IMapper mapper)
    {
        _rideHistoryService = rideHistoryService;
        _ridePopupsService = ridePopupsService;
        _pageBehaviorService = pageBehaviorService;

        GoBackCommand = new ApplicationCommand(async () => await veldeRenNavigationService.NavigateAsync("Home", clearNavigationStack: true, clearApplicationFlow: true));
        GoToSentDetailsCommand = new ApplicationCommand<RideHistoryEvent>(async rideHistoryEvent =>
        {
            // The event's Body is matched against SentNumber. A null event compares a null body,
            // and if nothing matches, the command does nothing.
            var sentItem = _sentList.FirstOrDefault(x => x.SentNumber == rideHistoryEvent?.Body);
            if (sentItem is null)
                return;

            await veldeRenNavigationService.NavigateAsync(DetailsVM.NavigationId,
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SentDetails", mapper.Map<SentModel>(sentItem))));
        });
    }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        IsLoading = true;

        if (parameters.ContainsKey("SentList"))
            _sentList = parameters.GetValue<IList<SentItem>>("SentList") ?? new List<SentItem>();

        RideHistoryModel = await _rideHistoryService.GetLastRideAsync();

        IsLoading = false;

        // A ride ended by the app for a security reason says why (the notification covers the background).
        if (parameters.ContainsKey("TerminationReason"))
            await _ridePopupsService.ShowRideTerminationInfoAsync(parameters.GetValue<EnvironmentIntegrityBreakType>("TerminationReason"));

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        // Hardware back runs GoBackCommand, so it also goes Home instead of back into the finished
        // ride.
        _pageBehaviorService.InsertPageCustomBackButtonAction(GoBackCommand.Execute);
        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }
}
