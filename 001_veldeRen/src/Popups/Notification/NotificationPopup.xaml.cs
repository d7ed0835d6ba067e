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

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Closed without its button (a newer message's popup took its place): the message still reaches the inbox.
        if (BindingContext is NotificationPopupVM viewModel)
        {
            _ = viewModel.AcceptWhenClosedAsync();
        }
    }
}
