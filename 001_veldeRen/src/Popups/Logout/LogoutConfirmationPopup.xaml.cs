/*
 * Popup code-behind that only builds its XAML-declared layout, holding no logic of its own.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Views;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.Logout;

[ExcludeFromCodeCoverage]
public partial class LogoutConfirmationPopup : VeldeRenPopup
{

    public LogoutConfirmationPopup()
    {
        InitializeComponent();
    }
}
