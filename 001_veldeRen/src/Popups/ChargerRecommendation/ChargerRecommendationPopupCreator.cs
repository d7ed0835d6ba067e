/*
 * Builds the charger recommendation popup with a new view model, passing on the injected popup
 * navigation service and settings.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.ChargerRecommendation;

[ExcludeFromCodeCoverage]
public class ChargerRecommendationPopupCreator(IETollPopupNavigationService popupNavigation, ISettings settings)
    : IPopupCreator<ChargerRecommendationPopup>
{
    /// <summary>
    /// Each call makes a fresh view model, so the opt-out flag starts false every time the popup is
    /// created.
    /// </summary>
    public ChargerRecommendationPopup Create() => new()
    {
        BindingContext = new ChargerRecommendationPopupVM(popupNavigation, settings)
    };
}
