/*
 * Holds the start and end dates chosen in the ride-history filter popup and passes them to
 * caller-supplied callbacks. The constructor's start date becomes both the initial start date and
 * the value that Clean restores. The end date starts at the current time and is reset to it.
 * FilterCommand calls the filter callback and then closes the popup, while CleanCommand resets
 * both dates and calls the clear callback without closing.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.RideHistory;

public class RideHistoryFiltersPopupVM : PopupBaseVM
{
    IDateTimeService _dateTimeService;
    Action<DateTime, DateTime> _filterRidesDelegate;
    Action _cleanFilterDelegate;

    DateTime _oldestRideDate;
    DateTime _startDate;
    DateTime _endDate;

    public RideHistoryFiltersPopupVM(IETollPopupNavigationService popupNavigation,
                                    IDateTimeService dateTimeService,
                                    Action<DateTime, DateTime> filterRidesDelegate,
                                    Action cleanFilterDelegate,
                                    DateTime startDate) : base(popupNavigation)
    {
        _dateTimeService = dateTimeService;
        _filterRidesDelegate = filterRidesDelegate;
        _cleanFilterDelegate = cleanFilterDelegate;

        _oldestRideDate = startDate;
        _startDate = startDate;
        _endDate = _dateTimeService.Now;
    }

    public DateTime StartDate
    {
        get => _startDate;
        set { SetProperty(ref _startDate, value); RaisePropertyChanged(nameof(CanFilterByDate)); }
    }

    public DateTime EndDate
    {
        get => _endDate;
        set { SetProperty(ref _endDate, value); RaisePropertyChanged(nameof(CanFilterByDate)); }
    }

    /// <summary>
    /// Compares calendar days only, so a 10:00 start and a 09:00 end on the same day still pass.
    /// Each date setter re-raises this property.
    /// </summary>
    public bool CanFilterByDate => StartDate.Date <= EndDate.Date;


    public ApplicationCommand FilterCommand
        => new(() => { _filterRidesDelegate.Invoke(StartDate, EndDate); CloseCommand.Execute(); });

    public ApplicationCommand CleanCommand
        => new(Clean);

    void Clean()
    {
        StartDate = _oldestRideDate;
        EndDate = _dateTimeService.Now;

        _cleanFilterDelegate.Invoke();
    }
}
