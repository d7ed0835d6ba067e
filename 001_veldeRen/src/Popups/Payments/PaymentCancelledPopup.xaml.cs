using veldeRen.Classes.Base;
using veldeRen.Customs;

namespace veldeRen.Popups.Payments;

/// <summary>
/// Payment cancellation popup. Asks the user to confirm stopping the payment.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class PaymentCancelledPopup : VeldeRenPopup
{
    /// <summary>
    /// Default constructor. Wires the payment cancellation popup user interface components.
    /// </summary>
    public PaymentCancelledPopup()
    {
        // Builds the XAML layout; its compiled bindings assume a PaymentCancelledPopupVM as
        // binding context.
        InitializeComponent();
    }
}
