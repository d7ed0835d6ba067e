/*
 * Code-behind for a panel page whose constructor only builds its XAML-defined controls, with no
 * other logic.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.Model.Enum;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls;
using Mopups.Services;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideInProgress : VeldeRenPanelPage
{
    public RideInProgress()
    {
        // Loads the paired XAML markup; named controls are unset until this runs.
        InitializeComponent();
    }
}
