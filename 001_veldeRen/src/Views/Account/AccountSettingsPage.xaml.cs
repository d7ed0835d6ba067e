/*
 * Account settings page whose constructor just runs InitializeComponent; the class is excluded
 * from coverage and its XAML is not compiled at build time.
 */
using CommunityToolkit.Maui.Alerts;
using veldeRen.Classes.Base;
using veldeRen.Layouts;
using Microsoft.Maui.Controls;
using Plugin.LocalNotification;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class AccountSettingsPage : VeldeRenPage
{
    public AccountSettingsPage()
    {
        InitializeComponent();
    }
}
