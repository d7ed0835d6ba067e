/*
 * Code-behind for a MAUI page that only builds its XAML-declared interface and adds no logic of
 * its own.
 */
using CommunityToolkit.Maui.Converters;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideHistoryList : VeldeRenPage
{
    public RideHistoryList()
    {
        // Builds the controls from the paired XAML; named elements are null until this runs.
        InitializeComponent();
    }
}
