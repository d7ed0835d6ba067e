/*
 * VehicleList page that only calls InitializeComponent when constructed, with build-time XAML
 * compilation turned off.
 */
using veldeRen.Classes.Base;
using veldeRen.Layouts;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class VehicleList : VeldeRenPage
{
    public VehicleList()
    {
        InitializeComponent();
    }
}
