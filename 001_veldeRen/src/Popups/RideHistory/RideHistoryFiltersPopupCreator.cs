/*
 * Builds the ride-history filter popup from navigation parameters. It gives the popup a new
 * RideHistoryFiltersPopupVM as its binding context, built from the injected popup navigation and
 * date-time services plus the caller's callbacks and start date.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using Prism.Common;

namespace veldeRen.Popups.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryFiltersPopupCreator : IParameterizablePopupCreator<RideHistoryFiltersPopup>
{
    IETollPopupNavigationService _popupNavigation;
    IDateTimeService _dateTimeService;

    public RideHistoryFiltersPopupCreator(IETollPopupNavigationService popupNavigation,
                                          IDateTimeService dateTimeService)
    {
        _popupNavigation = popupNavigation;
        _dateTimeService = dateTimeService;
    }

    public RideHistoryFiltersPopup Create(NavigationParameters parameters)
    {
        ArgumentNullException.ThrowIfNull(parameters, nameof(parameters));
        // The parameter keys reuse the view model's member names: the filter callback sits under
        // FilterCommand's name, the clear callback under CleanCommand's, and the oldest start date
        // under StartDate's. Callers must store their values under those same keys.
        return new RideHistoryFiltersPopup()
        {
            BindingContext = new RideHistoryFiltersPopupVM(
                _popupNavigation,
                _dateTimeService,
                parameters.GetValue<Action<DateTime, DateTime>>(nameof(RideHistoryFiltersPopupVM.FilterCommand)),
                parameters.GetValue<Action>(nameof(RideHistoryFiltersPopupVM.CleanCommand)),
                parameters.GetValue<DateTime>(nameof(RideHistoryFiltersPopupVM.StartDate))
            )
        };
    }
}
