/*
 * Exposes two popup commands; confirming and aborting both just close the popup through one shared
 * method.
 */
using veldeRen.Classes.Base;
using veldeRen.Customs;

namespace veldeRen.Popups.Payments
{
    public class PaymentCancelledPopupVM : ObservableObject
    {
        /// <summary>
        /// Each property read builds a new command object.
        /// </summary>
        public ApplicationCommand StopThePaymentCommand => new(PopupSharedMethods.ClosePopupAsync);
        public ApplicationCommand AbortCancellationCommand => new(PopupSharedMethods.ClosePopupAsync);
    }
}
