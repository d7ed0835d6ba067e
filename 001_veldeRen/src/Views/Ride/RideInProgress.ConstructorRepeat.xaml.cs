/*
 * Gives the page a parameterless constructor that is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideInProgress : VeldeRenPanelPage
{
    public RideInProgress()
    {
        // Builds the controls declared in this page's XAML markup.
        InitializeComponent();
    }
}
