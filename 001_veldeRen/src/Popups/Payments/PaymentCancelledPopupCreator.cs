using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Payments;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class PaymentCancelledPopupCreator : IPopupCreator<PaymentCancelledPopup>
{
    /// <summary>
    /// Kept only to hand to each view model, which closes the popup through it and, on stopping the
    /// payment, leaves the page through navigationService.
    /// </summary>
    private IETollPopupNavigationService popupNavigation;
    private IETollNavigationService navigationService;

    public PaymentCancelledPopupCreator(IETollPopupNavigationService popupNavigation, IETollNavigationService navigationService)
    {
        this.popupNavigation = popupNavigation;
        this.navigationService = navigationService;
    }

    /// <summary>
    /// Each call returns a new popup with a new view model, so nothing carries over from one
    /// showing to the next.
    /// </summary>
    public PaymentCancelledPopup Create()
    {
        return new PaymentCancelledPopup
        {
            BindingContext = new PaymentCancelledPopupVM(popupNavigation, navigationService)
        };
    }
}
