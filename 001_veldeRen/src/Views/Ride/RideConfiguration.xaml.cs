/*
 * Page code-behind, excluded from coverage, whose constructor only builds its XAML-declared
 * controls.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideConfiguration : VeldeRenPage
{
    public RideConfiguration()
    {
        InitializeComponent();
    }
}
