using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.Notification;

/// <summary>
/// Shows one application message received from the backend.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class NotificationPopup : VeldeRenPopup
{
    public NotificationPopup()
    {
        // Loads the XAML, whose compiled bindings expect a NotificationPopupVM binding context.
        InitializeComponent();
    }
}
