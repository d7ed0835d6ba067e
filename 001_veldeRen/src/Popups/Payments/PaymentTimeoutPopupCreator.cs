/*
 * Builds the payment timeout popup, giving its view model the popup navigation and the page
 * navigation it uses to close the popup and leave the payment.
 */
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Payments;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class PaymentTimeoutPopupCreator : IPopupCreator<PaymentTimeoutPopup>
{
    private IETollPopupNavigationService popupNavigation;
    private IETollNavigationService navigationService;

    public PaymentTimeoutPopupCreator(IETollPopupNavigationService popupNavigation, IETollNavigationService navigationService)
    {
        this.popupNavigation = popupNavigation;
        this.navigationService = navigationService;
    }

    /// <summary>
    /// Each call makes a new popup with its own view model.
    /// </summary>
    public PaymentTimeoutPopup Create()
    {
        return new PaymentTimeoutPopup
        {
            BindingContext = new PaymentTimeoutPopupVM(popupNavigation, navigationService)
        };
    }
}
