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

    public static readonly BindableProperty NormalTextColorProperty = BindableProperty.Create(nameof(NormalTextColor), typeof(Color), typeof(TransparentButton),
        propertyChanged: (b, _, n) => ((TransparentButton)b).TextColor = n as Color);

    /// <summary>The text colour when the button is not pressed.</summary>
    public Color NormalTextColor
    {
        get => (Color)GetValue(NormalTextColorProperty);
        set => SetValue(NormalTextColorProperty, value);
    }
}
