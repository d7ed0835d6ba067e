using Components.MAUI.Constants;

namespace Components.MAUI;

/// <summary>The main call-to-action button; its handler reports presses so the button can show them.</summary>
public class PrimaryButton : Button
{
    public static readonly BindableProperty IsPressedProperty =
        BindableProperty.Create(nameof(IsPressed), typeof(bool), typeof(PrimaryButton), false);

    public PrimaryButton()
    {
        BackgroundColor = ColorsConstants.FocusColor;
        TextColor = ColorsConstants.WhiteColor;
        FontFamily = "MontserratBold";
        CornerRadius = Settings.Settings.DefaultBorderRadius;
    }

    public bool IsPressed
    {
        get => (bool)GetValue(IsPressedProperty);
        private set => SetValue(IsPressedProperty, value);
    }

    /// <summary>The finger went down on the button.</summary>
    public void OnPressed() => IsPressed = true;

    /// <summary>The finger lifted on the button.</summary>
    public void OnReleased() => IsPressed = false;

    /// <summary>The finger left the button before lifting.</summary>
    public void OnCancelled() => IsPressed = false;
}

/// <summary>The secondary button: outlined, text in the focus colour.</summary>
public class SecondaryButton : Button
{
    public SecondaryButton()
    {
        BackgroundColor = Colors.Transparent;
        BorderColor = ColorsConstants.FocusColor;
        BorderWidth = 1;
        TextColor = ColorsConstants.FocusColor;
        FontFamily = "MontserratBold";
        CornerRadius = Settings.Settings.DefaultBorderRadius;
    }
}
