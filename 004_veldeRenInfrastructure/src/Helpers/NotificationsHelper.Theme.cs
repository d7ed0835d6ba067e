using Microsoft.Maui.ApplicationModel;

namespace veldeRen.Infrastructure.Helpers;

public partial class NotificationsHelper
{
    /// <summary>
    /// The app's theme as MAUI resolves it (the user's choice, else the system's); anything but
    /// dark, including no running app, counts as light.
    /// </summary>
    private static bool IsLight() => Microsoft.Maui.Controls.Application.Current?.RequestedTheme != AppTheme.Dark;
}
