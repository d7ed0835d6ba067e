/*
 * Builds a labeled pair of amount fields for a from–to range, with an error label, by forwarding
 * this control's bindable properties to its children. The constructor binds each child property by
 * name to a property on this instance. A page then sets values only here, and the inner label,
 * both amount inputs and the error label follow. SetInputDescription rebuilds the accessibility
 * text when the label, the required flag or a placeholder changes. Changing IsError shows or hides
 * the error and announces it through SemanticHelper, and the enabled state reaches both inputs and
 * dims the error label.
 */
using Microsoft.Maui.Devices;
using Components.MAUI.Helpers;
using Components.MAUI.Providers;
using Color = Microsoft.Maui.Graphics.Color;

namespace Components.MAUI;
public partial class AmountIntervalInput : Grid
{
    public AmountIntervalInput()
    {
        InitializeComponent();
        // Each binding uses source: this with a path naming a property of this control, so the
        // children follow it without any BindingContext. Each path must match a property name
        // defined below or inherited.
        AmountIntervalInputLabel.SetBinding(InputLabel.IsRequiredProperty, new Binding("IsRequired", source: this));
        AmountIntervalInputLabel.SetBinding(IsVisibleProperty, new Binding("IsLabelVisible", source: this));
        AmountIntervalInputLabel.SetBinding(InputLabel.LabelTextProperty, new Binding("LabelText", source: this));
        AmountIntervalInputLabel.SetBinding(StyleProperty, new Binding("LabelStyle", source: this));
        AmountFromInput.SetBinding(AmountInput.InputValueProperty, new Binding("ValueFrom", source: this));
        AmountToInput.SetBinding(AmountInput.InputValueProperty, new Binding("ValueTo", source: this));
        AmountFromInput.SetBinding(AmountInput.PlaceholderProperty, new Binding("PlaceholderFrom", source: this));
        AmountToInput.SetBinding(AmountInput.PlaceholderProperty, new Binding("PlaceholderTo", source: this));
        AmountFromInput.SetBinding(AmountInput.PlaceholderColorProperty, new Binding("PlaceholderColor", source: this));
        AmountToInput.SetBinding(AmountInput.PlaceholderColorProperty, new Binding("PlaceholderColor", source: this));
        // The path IsEnabled is resolved on this instance, so both inputs follow this control's
        // IsEnabled value.
        AmountFromInput.SetBinding(AmountInput.ControlIsEnabledProperty, new Binding("IsEnabled", source: this));
        AmountToInput.SetBinding(AmountInput.ControlIsEnabledProperty, new Binding("IsEnabled", source: this));
        AmountFromInput.SetBinding(AmountInput.AllowedCharactersProperty, new Binding("AllowedCharacters", source: this));
        AmountToInput.SetBinding(AmountInput.AllowedCharactersProperty, new Binding("AllowedCharacters", source: this));
        AmountFromInput.SetBinding(StyleProperty, new Binding("AmountInputStyle", source: this));
        AmountToInput.SetBinding(StyleProperty, new Binding("AmountInputStyle", source: this));
        AmountFromInput.SetBinding(AmountInput.IsErrorProperty, new Binding("IsError", source: this));
        AmountToInput.SetBinding(AmountInput.IsErrorProperty, new Binding("IsError", source: this));
        ErrorLabel.SetBinding(Label.TextProperty, new Binding("ErrorText", source: this));
        ErrorLabel.SetBinding(StyleProperty, new Binding("ErrorTextStyle", source: this));
        // The error label's visibility follows IsError directly, while ShowError and HideError
        // keep IsErrorTextVisible separately.
        ErrorLabel.SetBinding(IsVisibleProperty, new Binding("IsError", source: this));
        // This runs once here and again whenever LabelText, IsRequired or either placeholder
        // changes.
        SetInputDescription();
        // The default styles are assigned after the bindings exist, so they reach the inner label
        // and the error label at once. A style the page sets later replaces them.
        LabelStyle = StylesProvider.InputLabel;
        ErrorTextStyle = StylesProvider.ErrorLabel;
    }

    /// <summary>
    /// Builds the screen-reader text for each input from the label, an optional required suffix and
    /// that input's own placeholder. A null label or placeholder joins as empty. Example: LabelText
    /// "Amount", IsRequired true and PlaceholderFrom "min" give "Amount pole wymagane min" for the
    /// first input.
    /// </summary>
    private void SetInputDescription()
    {
        string description = LabelText;
        if (IsRequired)
        {
            description += " pole wymagane";
        }

        AmountFromInput.SemanticDescription = description + " " + PlaceholderFrom;
        AmountToInput.SemanticDescription = description + " " + PlaceholderTo;
    }

    /// <summary>
    /// Shared change callback for PlaceholderFrom, PlaceholderTo and IsRequired. The direct cast
    /// relies on it being registered only on this type.
    /// </summary>
    private static void DescriptionPartChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((AmountIntervalInput)bindable).SetInputDescription();
    }

    #region Class Properties

    /// <summary>
    /// Registered TwoWay, so a page binding to ValueFrom without naming a mode also receives values
    /// written back into this property.
    /// </summary>
    public static readonly BindableProperty ValueFromProperty =
        BindableProperty.Create("ValueFrom", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.TwoWay);

    public static readonly BindableProperty ValueToProperty =
        BindableProperty.Create("ValueTo", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderFromProperty =
        BindableProperty.Create("PlaceholderFrom", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.OneWay, propertyChanged: DescriptionPartChanged);

    public static readonly BindableProperty PlaceholderToProperty =
        BindableProperty.Create("PlaceholderTo", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.OneWay, propertyChanged: DescriptionPartChanged);

    public static readonly BindableProperty PlaceholderColorProperty =
        BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(AmountIntervalInput), default(Color), BindingMode.OneWay);

    public static readonly BindableProperty ErrorTextStyleProperty =
        BindableProperty.Create("ErrorTextStyle", typeof(Style), typeof(AmountIntervalInput), default(Style), BindingMode.OneWay);

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create("ErrorText", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.OneWay);

    /// <summary>
    /// The change callback ignores any new value that is not a bool.
    /// </summary>
    public static readonly BindableProperty IsErrorProperty =
        BindableProperty.Create("IsError", typeof(bool), typeof(AmountIntervalInput), null, BindingMode.OneWay, propertyChanged: IsErrorChanged);

    public static readonly BindableProperty IsErrorTextVisibleProperty =
        BindableProperty.Create("IsErrorTextVisible", typeof(bool), typeof(AmountIntervalInput), false, BindingMode.OneWay);

    public static readonly BindableProperty AmountInputStyleProperty =
        BindableProperty.Create("AmountInputStyle", typeof(Style), typeof(AmountIntervalInput), default(Style), BindingMode.OneWay);

    public static readonly BindableProperty IsRequiredProperty =
        BindableProperty.Create("IsRequired", typeof(bool), typeof(AmountIntervalInput), false, BindingMode.TwoWay, propertyChanged: DescriptionPartChanged);

    /// <summary>
    /// On change, LabelChanged reveals the label when the text is non-empty and rebuilds the
    /// description.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create("LabelText", typeof(string), typeof(AmountIntervalInput), default(string), BindingMode.TwoWay, propertyChanged: LabelChanged);

    public static readonly BindableProperty LabelStyleProperty =
        BindableProperty.Create("LabelStyle", typeof(Style), typeof(AmountIntervalInput), default(Style));

    public static readonly BindableProperty IsLabelVisibleProperty =
        BindableProperty.Create("IsLabelVisible", typeof(bool), typeof(AmountIntervalInput), false, BindingMode.OneWay);

    /// <summary>
    /// Registered under the name IsEnabled. Its callback forwards the flag to both inputs and sets
    /// the error label's opacity.
    /// </summary>
    public static readonly BindableProperty ControlIsEnabledProperty =
        BindableProperty.Create("IsEnabled", typeof(bool), typeof(AmountIntervalInput), defaultValue: true, BindingMode.OneWay, propertyChanged: IsEnabledPropertyChanged);

    public static readonly BindableProperty AllowedCharactersProperty =
        BindableProperty.Create("AllowedCharacters", typeof(string), typeof(AmountIntervalInput));
    public bool IsRequired
    {
        get => (bool)GetValue(IsRequiredProperty);
        set => SetValue(IsRequiredProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public Style LabelStyle
    {
        get => (Style)GetValue(LabelStyleProperty);
        set => SetValue(LabelStyleProperty, value);
    }

    public bool IsLabelVisible
    {
        get => (bool)GetValue(IsLabelVisibleProperty);
        set => SetValue(IsLabelVisibleProperty, value);
    }

    public string ValueFrom
    {
        get => (string)GetValue(ValueFromProperty);
        set => SetValue(ValueFromProperty, value);
    }

    public string ValueTo
    {
        get => (string)GetValue(ValueToProperty);
        set => SetValue(ValueToProperty, value);
    }

    public string PlaceholderFrom
    {
        get => (string)GetValue(PlaceholderFromProperty);
        set => SetValue(PlaceholderFromProperty, value);
    }

    public string PlaceholderTo
    {
        get => (string)GetValue(PlaceholderToProperty);
        set => SetValue(PlaceholderToProperty, value);
    }

    public Color PlaceholderColor
    {
        get => (Color)GetValue(PlaceholderColorProperty);
        set => SetValue(PlaceholderColorProperty, value);
    }

    public Style ErrorTextStyle
    {
        get => (Style)GetValue(ErrorTextStyleProperty);
        set => SetValue(ErrorTextStyleProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool IsError
    {
        get => (bool)GetValue(IsErrorProperty);
        set => SetValue(IsErrorProperty, value);
    }

    public bool IsErrorTextVisible
    {
        get => (bool)GetValue(IsErrorTextVisibleProperty);
        set => SetValue(IsErrorTextVisibleProperty, value);
    }

    public Style AmountInputStyle
    {
        get => (Style)GetValue(AmountInputStyleProperty);
        set => SetValue(AmountInputStyleProperty, value);
    }

    public bool ControlIsEnabled
    {
        get => (bool)GetValue(ControlIsEnabledProperty);
        set => SetValue(ControlIsEnabledProperty, value);
    }

    public string AllowedCharacters
    {
        get => (string)GetValue(AllowedCharactersProperty);
        set => SetValue(AllowedCharactersProperty, value);
    }

    #endregion

    #region Bind Function

    /// <summary>
    /// Sends a change of IsError to ShowError or HideError. A bindable of another type or a
    /// non-bool value leaves the control unchanged.
    /// </summary>
    static void IsErrorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not AmountIntervalInput current || newValue is not bool)
            return;

        var isError = (bool)newValue;
        if (isError)
        {
            current.ShowError();
            return;
        }

        current.HideError();
    }

    /// <summary>
    /// Turns off the error-text flag and clears the semantic hint on both inputs through
    /// SemanticHelper.
    /// </summary>
    void HideError()
    {
        IsErrorTextVisible = false;

        SemanticHelper.ClearSemanticHint(AmountFromInput);
        SemanticHelper.ClearSemanticHint(AmountToInput);
    }

    void ShowError()
    {
        // True only when ErrorText has non-whitespace content, so an error with blank text never
        // raises this flag.
        IsErrorTextVisible = !string.IsNullOrWhiteSpace(ErrorText);

        // On iOS the error is announced at once. On other platforms a thread-pool task waits 500
        // ms and then marshals the announcement to the main thread. ErrorText is read when the
        // announcement runs, so a change made during the wait is the text that is spoken.
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            SemanticHelper.Announce(ErrorText);
        }
        else
        {
            Task.Run(() =>
            {
                Task.Delay(500).Wait();
                MainThread.BeginInvokeOnMainThread(() => SemanticHelper.Announce(ErrorText));
            });
        }
    }

    private static void LabelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var current = (AmountIntervalInput)bindable;
        // A null new value becomes empty. Only a non-empty label sets IsLabelVisible, and clearing
        // the label does not hide it again.
        string label = newValue?.ToString() ?? string.Empty;
        if (!string.IsNullOrEmpty(label))
        {
            current.IsLabelVisible = true;
        }
        current.SetInputDescription();
    }

    static void IsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Returns early if either input is still null, so a change that arrives before the
        // children exist does nothing. It also returns if the new value is not a bool.
        if (bindable is not AmountIntervalInput current || 
            current?.AmountFromInput == null ||
            current.AmountToInput == null ||
            newValue is not bool)
            return;

        bool isEnabled = (bool)newValue;
        current.AmountFromInput.ControlIsEnabled = isEnabled;
        current.AmountToInput.ControlIsEnabled = isEnabled;
        // When disabled, the error text is drawn at 0.38 opacity; when enabled, at full opacity.
        current.ErrorLabel.Opacity = isEnabled ? 1 : 0.38;
    }

    #endregion
}
