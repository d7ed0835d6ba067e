using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.Payments;

/// <summary>
/// Backs the cancel-payment confirmation popup, with one command per user choice.
/// </summary>
public class PaymentCancelledPopupVM : PopupBaseVM
{
    public ApplicationCommand AbortCancellationCommand { get; }
    public ApplicationCommand StopThePaymentCommand { get; }

    public PaymentCancelledPopupVM(IETollPopupNavigationService popupNavigation, IETollNavigationService navigationService)
        : base(popupNavigation)
    {
        // Aborting the cancellation only closes the popup, so the payment page stays open.
        AbortCancellationCommand = new ApplicationCommand(async () => await popupNavigation.PopAsync());
        // Stopping closes the popup and leaves the payment page.
        StopThePaymentCommand = new ApplicationCommand(async () =>
        {
            await popupNavigation.PopAsync();
            await navigationService.GoBackAsync();
        });
    }
}
