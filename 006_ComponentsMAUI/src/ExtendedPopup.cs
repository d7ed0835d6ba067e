using CommunityToolkit.Maui.Views;

namespace Components.MAUI;

/// <summary>Popup that tells when it is actually on screen (raised by its platform dialog once shown).</summary>
public class ExtendedPopup : Popup
{
    public event EventHandler? Displayed;

    public void OnDisplayed() => Displayed?.Invoke(this, EventArgs.Empty);
}
