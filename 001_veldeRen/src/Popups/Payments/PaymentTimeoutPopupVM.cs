using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.Payments;

/// <summary>
/// Backs the payment timeout popup; its only choice leaves the expired payment.
/// </summary>
public class PaymentTimeoutPopupVM : PopupBaseVM
{
    public ApplicationCommand LeavePaymentCommand { get; }

    public PaymentTimeoutPopupVM(IETollPopupNavigationService popupNavigation, IETollNavigationService navigationService)
        : base(popupNavigation)
    {
        LeavePaymentCommand = new ApplicationCommand(async () =>
        {
            await popupNavigation.PopAsync();
            await navigationService.GoBackAsync();
        });
    }
}
