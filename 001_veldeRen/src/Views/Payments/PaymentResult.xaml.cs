/*
 * Code-behind for a XAML view whose constructor only builds the markup-defined layout; coverage
 * tools skip it.
 */
using System.Diagnostics.CodeAnalysis;

using veldeRen.Classes.Base;
using veldeRen.ViewModels.Payments;

namespace veldeRen.Views.Payments;

[ExcludeFromCodeCoverage]
public partial class PaymentResult : VeldeRenPage {
    public PaymentResult() {
        InitializeComponent();
    }
}
