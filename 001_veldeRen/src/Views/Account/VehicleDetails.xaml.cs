/*
 * Code-behind page whose constructor only builds its XAML-declared content, with coverage analysis
 * excluded.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class VehicleDetails : VeldeRenPanelPage
{
    public VehicleDetails()
    {
        InitializeComponent();
    }
}
