/*
 * Ride history filters popup whose constructor just loads its XAML layout through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.RideHistory;

[ExcludeFromCodeCoverage]
public partial class RideHistoryFiltersPopup : VeldeRenPopup
{
    public RideHistoryFiltersPopup()
    {
        InitializeComponent();
    }
}
