/*
 * Code-behind for a XAML popup derived from VeldeRenPopup, adding nothing beyond construction.
 */
using veldeRen.Classes.Base;
using veldeRen.Popups.DeviceIdAssociation;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups;

[ExcludeFromCodeCoverage]
public partial class DeviceIdAssociationPopup : VeldeRenPopup
{
    public DeviceIdAssociationPopup()
    {
        // Builds the XAML-declared layout; its named elements are null until this runs.
        InitializeComponent();
    }
}
