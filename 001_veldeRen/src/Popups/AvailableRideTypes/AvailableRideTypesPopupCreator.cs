/*
 * Builds the available-ride-types popup with a new view model bound to it, which shares the
 * injected popup navigation service.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.AvailableRideTypes;

[ExcludeFromCodeCoverage]
public class AvailableRideTypesPopupCreator(IETollPopupNavigationService popupNavigation) : IPopupCreator<AvailableRideTypesPopup>
{
    public AvailableRideTypesPopup Create() =>
        new()
        {
            BindingContext = new AvailableRideTypesPopupVM(popupNavigation)
        };
}
