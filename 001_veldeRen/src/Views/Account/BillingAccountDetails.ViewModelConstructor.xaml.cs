/*
 * Builds the billing account details page around a supplied view model, which becomes the source
 * for its XAML bindings.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class BillingAccountDetails : VeldeRenPanelPage
{
    public BillingAccountDetails(BillingAccountDetailsVM vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
