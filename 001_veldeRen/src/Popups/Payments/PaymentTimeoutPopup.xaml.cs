using veldeRen.Classes.Base;

namespace veldeRen.Popups.Payments;

/// <summary>
/// Payment timeout popup. Tells the user the payment session has run out.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class PaymentTimeoutPopup : VeldeRenPopup
{
    public PaymentTimeoutPopup()
    {
        // Builds the XAML layout; its compiled bindings assume a PaymentTimeoutPopupVM as binding
        // context.
        InitializeComponent();
    }
}
