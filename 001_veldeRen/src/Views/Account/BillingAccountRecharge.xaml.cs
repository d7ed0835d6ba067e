using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class BillingAccountRecharge : VeldeRenPage
{
    public BillingAccountRecharge()
    {
        // Builds the XAML layout, whose compiled bindings expect a BillingAccountRechargeVM.
        InitializeComponent();
    }
}
