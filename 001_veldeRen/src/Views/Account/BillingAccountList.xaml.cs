/*
 * Page code-behind whose constructor only loads its XAML-defined interface.
 */
using veldeRen.Classes.Base;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

public partial class BillingAccountList : VeldeRenPage
{
    public BillingAccountList()
	{
        InitializeComponent();
    }
}
