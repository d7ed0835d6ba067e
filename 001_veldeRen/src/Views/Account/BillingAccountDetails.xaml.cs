/*
 * Code-behind for a page derived from VeldeRenPanelPage; its only logic builds the XAML-defined
 * layout when constructed.
 */
namespace veldeRen.Views.Account;

using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Extensions;
using veldeRen.Classes;
using veldeRen.Classes.Base;
using veldeRen.Helpers;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

public partial class BillingAccountDetails : VeldeRenPanelPage
{
	public BillingAccountDetails()
	{
		// Builds the controls declared in the page's XAML; named elements stay null until this
		// runs.
		InitializeComponent();
    }
}
