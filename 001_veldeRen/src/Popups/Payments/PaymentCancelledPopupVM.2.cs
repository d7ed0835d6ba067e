using veldeRen.Customs;

namespace veldeRen.Popups.Payments;

/// <summary>
/// Backs the cancel-payment confirmation popup, with one command per user choice.
/// </summary>
public class PaymentCancelledPopupVM : PopupBaseVM
{
    public ApplicationCommand AbortCancellationCommand { get; }
    public ApplicationCommand StopThePaymentCommand { get; }
}
