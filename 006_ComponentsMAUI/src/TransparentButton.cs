using Components.MAUI.Constants;

namespace Components.MAUI;

/// <summary>Text-only button: no background or border, text in the focus colour.</summary>
public class TransparentButton : Button
{
    public TransparentButton()
    {
        BackgroundColor = Colors.Transparent;
        BorderWidth = 0;
        TextColor = Settings.Settings.DarkModeEnabled ? ColorsConstants.DarkThemeFocusColor : ColorsConstants.FocusColor;
        FontFamily = "MontserratBold";
    }
}
