/*
 * Constructs the billing account list page from its XAML markup, then sets it to show a back
 * button and an icon.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application;
using veldeRen.Application.Models;
using veldeRen.Classes;
using veldeRen.Classes.Base;
using veldeRen.Interface;
using veldeRen.Model.Accounts;
using veldeRen.Model.Vehicle;
using veldeRen.Models;
using veldeRen.PopUp;
using veldeRen.PopUp.Account;
using veldeRen.State.Account;
using Microsoft.Maui.Controls;
using Mopups.Services;
using Prism.Navigation;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class BillingAccountList : VeldeRenPage
{
	public BillingAccountList()
	{
		// Builds the controls declared in the page's XAML, so it runs before any page property is
		// set.
		InitializeComponent();
		GoBackButton = true;
		Icon = "ic_about.png";
	}
}
