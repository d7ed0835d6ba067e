/*
 * Loads every past ride once, sorts it newest first and shows it a page at a time, grouped by
 * calendar day. AllRides keeps the full sorted list. Filtering and clearing both hand ShowRides
 * the list to show, a subset or the whole, and ShowRides resets paging. ShowNextPage then rebuilds
 * the grouped collection from the first pages of that current list. The filter popup gets Filter
 * and CleanFilter as callbacks through its navigation parameters, together with the earliest ride
 * date.
 */
using System.Collections.ObjectModel;
using Prism.Navigation;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Models.RideHistory;
using veldeRen.Helpers;
using veldeRen.Model.RideHistory;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.RideHistory;

namespace veldeRen.ViewModels.RideHistory;

/// <summary>
/// The driver's past rides, newest first, grouped by day and shown a page at a time; a date
/// filter narrows the list.
/// </summary>
public class RideHistoryListVM : VeldeRenBindableBase
{
    /// <summary>
    /// How many rides one more page of the list adds.
    /// </summary>
    private const int PageSize = 20;

    private readonly IRideHistoryService _rideHistoryService;

    private IList<RideHistoryModel> _allRides = new List<RideHistoryModel>();
    /// <summary>
    /// The list being paged right now, either all rides or the filter result, in AllRides'
    /// newest-first order.
    /// </summary>
    private IList<RideHistoryModel> _filteredRides = new List<RideHistoryModel>();
    private ObservableCollection<RideHistoryGroup> _rideGroups = [];
    private bool _isFilterActive;
    /// <summary>
    /// How many rides of _filteredRides the groups cover. ShowRides resets it to 0, and
    /// ShowNextPage never lets it pass the list's count.
    /// </summary>
    private int _shownRidesCount;

    public IList<RideHistoryModel> AllRides
    {
        get => _allRides;
        set => SetProperty(ref _allRides, value);
    }

    public ObservableCollection<RideHistoryGroup> RideGroups
    {
        get => _rideGroups;
        set => SetProperty(ref _rideGroups, value);
    }

    public bool IsFilterActive
    {
        get => _isFilterActive;
        set => SetProperty(ref _isFilterActive, value);
    }

    public ApplicationCommand LoadMoreCommand { get; }
    public ApplicationCommand ShowFiltersCommand { get; }
    public ApplicationCommand<RideHistoryModel> NavigateToDetailsCommand { get; }

    public RideHistoryListVM(IRideHistoryService rideHistoryService,
        IETollNavigationService veldeRenNavigationService,
        IETollPopupNavigationService popupNavigation,
        IParameterizablePopupCreator<RideHistoryFiltersPopup> rideHistoryFiltersPopupCreator)
    {
        _rideHistoryService = rideHistoryService;

        LoadMoreCommand = new ApplicationCommand(ShowNextPage);
        // The popup's start date is the earliest ride date, read when the command runs. With no
        // rides it is now, because Min would throw on an empty list.
        ShowFiltersCommand = new ApplicationCommand(async () => await popupNavigation.PushAsync(rideHistoryFiltersPopupCreator.Create(
            NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs(nameof(RideHistoryFiltersPopupVM.FilterCommand), (Action<DateTime, DateTime>)Filter),
                NavigationParametersHelper.ValueIs(nameof(RideHistoryFiltersPopupVM.CleanCommand), (Action)CleanFilter),
                NavigationParametersHelper.ValueIs(nameof(RideHistoryFiltersPopupVM.StartDate), AllRides.Count > 0 ? AllRides.Min(x => x.StartDate) : DateTime.Now)))));
        NavigateToDetailsCommand = new ApplicationCommand<RideHistoryModel>(async rideHistoryModel => await veldeRenNavigationService.NavigateAsync(
            nameof(Views.RideHistory.RideHistoryDetails),
            NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs(nameof(RideHistoryDetailsVM.RideHistoryModel), rideHistoryModel))));
    }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        IsLoading = true;
        // A null result from the service becomes an empty list, so paging and the Count check
        // before Min work with a count of 0.
        AllRides = (await _rideHistoryService.GetAllAsync() ?? new List<RideHistoryModel>())
            .OrderByDescending(x => x.StartDate)
            .ToList();
        ShowRides(AllRides);
        IsLoading = false;

        await base.InitializeAsync(parameters);
    }

    private void Filter(DateTime startDate, DateTime endDate)
    {
        IsFilterActive = true;
        // Only the dates are compared, so both ends of the range are inclusive whole days whatever
        // time of day the arguments carry. Where keeps the newest-first order.
        ShowRides(AllRides.Where(x => x.StartDate.Date >= startDate.Date && x.StartDate.Date <= endDate.Date).ToList());
    }

    private void CleanFilter()
    {
        IsFilterActive = false;
        ShowRides(AllRides);
    }

    private void ShowRides(IList<RideHistoryModel> rides)
    {
        _filteredRides = rides;
        _shownRidesCount = 0;
        // Emptied first so that an empty list shows no groups, since ShowNextPage returns early
        // when there is nothing to show.
        RideGroups = [];
        ShowNextPage();
    }

    private void ShowNextPage()
    {
        // Once every ride is shown, further load-more calls change nothing.
        if (_shownRidesCount >= _filteredRides.Count)
            return;

        // With 45 rides the count goes 20, then 40, then 45, and after that the check above
        // returns.
        _shownRidesCount = Math.Min(_shownRidesCount + PageSize, _filteredRides.Count);
        // Rebuilds every group from the start instead of appending. A day split across two pages
        // therefore ends up as one group. GroupBy keeps first-seen order, so the newest day stays
        // first.
        RideGroups = new ObservableCollection<RideHistoryGroup>(_filteredRides
            .Take(_shownRidesCount)
            .GroupBy(x => x.StartDate.Date)
            .Select(group => new RideHistoryGroup(group.Key.ToString("dd.MM.yyyy"), group)));
    }
}
