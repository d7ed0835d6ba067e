/*
 * Page whose constructor only calls InitializeComponent, with build-time XAML compilation turned
 * off for the class.
 */
using veldeRen.Classes.Base;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class AccountProfilePage : VeldeRenPage
{
	public AccountProfilePage()
	{
		InitializeComponent();
	}
}
