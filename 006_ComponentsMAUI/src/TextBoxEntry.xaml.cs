/*
 * Wraps an entry named TextEntry that is declared in XAML, with label, hint and error texts, an
 * icon, a clear button and password show and hide buttons. It keeps their visibility and the
 * entry's semantic description in step with the bindable properties. The static callbacks take a
 * new value, set derived flags or child views, and then call the shared helpers UpdateClearButton,
 * UpdateDisabledState or SetSemanticDescription. Focus, unfocus and text changes of the entry
 * drive SetControlState and the unfocus and text-changed commands. An error outranks focus in the
 * control state.
 */
using System.Windows.Input;
using Components.MAUI.Enums.Common;
using Components.MAUI.Extensions;
using Components.MAUI.Helpers;
using Components.MAUI.Providers;

namespace Components.MAUI;

public partial class TextBoxEntry : ContentView, IDisposable
{
    private Behavior? _behavior;
    private bool _disposed;

    #region Properties
    public string RequiredText
    {
        get => (string)GetValue(RequiredTextProperty);
        set => SetValue(RequiredTextProperty, value);
    }

    public string ClearButtonDescription
    {
        get => (string)GetValue(ClearButtonDescriptionProperty);
        set => SetValue(ClearButtonDescriptionProperty, value);
    }

    public string ShowPasswordDescription
    {
        get => (string)GetValue(ShowPasswordDescriptionProperty);
        set => SetValue(ShowPasswordDescriptionProperty, value);
    }

    public string HidePasswordDescription
    {
        get => (string)GetValue(HidePasswordDescriptionProperty);
        set => SetValue(HidePasswordDescriptionProperty, value);
    }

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

    public Style LabelTextStyle
    {
        get => (Style)GetValue(LabelTextStyleProperty);
        set => SetValue(LabelTextStyleProperty, value);
    }

    public ICommand? UnfocusCommand
    {
        get => (ICommand?)GetValue(UnfocusCommandProperty);
        set => SetValue(UnfocusCommandProperty, value);
    }

    public object? UnfocusCommandParameter
    {
        get => GetValue(UnfocusCommandParameterProperty);
        set => SetValue(UnfocusCommandParameterProperty, value);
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

    public bool IsErrorTextVisible
    {
        get => (bool)GetValue(IsErrorTextVisibleProperty);
        set => SetValue(IsErrorTextVisibleProperty, value);
    }

    public Style HintTextStyle
    {
        get => (Style)GetValue(HintTextStyleProperty);
        set => SetValue(HintTextStyleProperty, value);
    }

    public string HintText
    {
        get => (string)GetValue(HintTextProperty);
        set => SetValue(HintTextProperty, value);
    }

    public bool IsHintTextVisible
    {
        get => (bool)GetValue(IsHintTextVisibleProperty);
        set => SetValue(IsHintTextVisibleProperty, value);
    }

    public Color PlaceholderColor
    {
        get => (Color)GetValue(PlaceholderColorProperty);
        set => SetValue(PlaceholderColorProperty, value);
    }

    public string TextFontFamily
    {
        get => (string)GetValue(TextFontFamilyProperty);
        set => SetValue(TextFontFamilyProperty, value);
    }

    public double TextFontSize
    {
        get => (double)GetValue(TextFontSizeProperty);
        set => SetValue(TextFontSizeProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public bool IsError
    {
        get => (bool)GetValue(IsErrorProperty);
        set => SetValue(IsErrorProperty, value);
    }

    /// <summary>
    /// Emptied by the clear button. For a box that is not a password box, it is also passed into
    /// the generated semantic description.
    /// </summary>
    public string TextBoxEntryValue
    {
        get => (string)GetValue(TextBoxEntryValueProperty);
        set => SetValue(TextBoxEntryValueProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public bool Disabled
    {
        get => (bool)GetValue(DisabledProperty);
        set => SetValue(DisabledProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public new Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }

    public ReturnType ReturnType
    {
        get => (ReturnType)GetValue(ReturnTypeProperty);
        set => SetValue(ReturnTypeProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public ICommand? TextChangedCommand
    {
        get => (ICommand?)GetValue(TextChangedCommandProperty);
        set => SetValue(TextChangedCommandProperty, value);
    }

    public object? TextChangedCommandParameter
    {
        get => GetValue(TextChangedCommandParameterProperty);
        set => SetValue(TextChangedCommandParameterProperty, value);
    }

    public ICommand? EntryCompletedCommand
    {
        get => (ICommand?)GetValue(EntryCompletedCommandProperty);
        set => SetValue(EntryCompletedCommandProperty, value);
    }

    public object? EntryCompletedCommandParameter
    {
        get => GetValue(EntryCompletedCommandParameterProperty);
        set => SetValue(EntryCompletedCommandParameterProperty, value);
    }

    public bool FocusAfterComplete
    {
        get => (bool)GetValue(FocusAfterCompleteProperty);
        set => SetValue(FocusAfterCompleteProperty, value);
    }

    public global::Components.MAUI.Accessibility.Role Role
    {
        get => (global::Components.MAUI.Accessibility.Role)GetValue(RoleProperty);
        set => SetValue(RoleProperty, value);
    }

    public ICommand? TapCommand
    {
        get => (ICommand?)GetValue(TapCommandProperty);
        set => SetValue(TapCommandProperty, value);
    }

    public object? TapCommandParameter
    {
        get => GetValue(TapCommandParameterProperty);
        set => SetValue(TapCommandParameterProperty, value);
    }

    public bool IsFocusable
    {
        get => (bool)GetValue(IsFocusableProperty);
        set => SetValue(IsFocusableProperty, value);
    }

    public bool ClearButtonVisible
    {
        get => (bool)GetValue(ClearButtonVisibleProperty);
        set => SetValue(ClearButtonVisibleProperty, value);
    }

    public bool DisabledStyleVisible
    {
        get => (bool)GetValue(DisabledStyleVisibleProperty);
        set => SetValue(DisabledStyleVisibleProperty, value);
    }

    public bool DisabledIconVisible
    {
        get => (bool)GetValue(DisabledIconVisibleProperty);
        set => SetValue(DisabledIconVisibleProperty, value);
    }

    public string AllowedCharacters
    {
        get => (string)GetValue(AllowedCharactersProperty);
        set => SetValue(AllowedCharactersProperty, value);
    }

    public string? CustomSemanticDescription
    {
        get => (string?)GetValue(CustomSemanticDescriptionProperty);
        set => SetValue(CustomSemanticDescriptionProperty, value);
    }

    public bool LeadingSpaceAllowed
    {
        get => (bool)GetValue(LeadingSpaceAllowedProperty);
        set => SetValue(LeadingSpaceAllowedProperty, value);
    }

    public double ExtendedButtonAreaSize
    {
        get => (double)GetValue(ExtendedButtonAreaSizeProperty);
        set => SetValue(ExtendedButtonAreaSizeProperty, value);
    }
    #endregion

    public TextBoxEntry()
    {
        InitializeComponent();

        // These defaults come from StylesProvider. A page that sets these properties in its own
        // XAML does so after the constructor, so its values replace them.
        ErrorTextStyle = StylesProvider.ErrorLabel;
        LabelStyle = StylesProvider.InputLabel;
        // The cast assumes the resource under this key is a Style; a value of another type throws
        // InvalidCastException.
        HintTextStyle = (Style)StylesProvider.Get["InputDescriptionStyle"];

        // The handlers are attached after InitializeComponent, because that call creates TextEntry
        // and the other named children.
        TextEntry.Focused += OnInputFocused;
        TextEntry.Unfocused += OnInputUnfocused;
        TextEntry.TextChanged += OnInputTextChanged;

        // MAUI raises no property-changed callback for default values. These calls give the
        // initial look and semantic description explicitly.
        SetControlState(ControlState.Normal);
        SetExtendedButtonArea();
        SetSemanticDescription();
    }

    /// <summary>
    /// Focus changes the look only when there is no error, so an errored box keeps its errored
    /// state while the user types.
    /// </summary>
    private void OnInputFocused(object? sender, FocusEventArgs e)
    {
        if (!IsError)
        {
            SetControlState(ControlState.Focused);
        }
    }

    private void OnInputUnfocused(object? sender, FocusEventArgs e)
    {
        // Leaving the box returns it to errored or normal. UnfocusCommand then runs with no
        // CanExecute check.
        SetControlState(IsError ? ControlState.Errored : ControlState.Normal);
        UnfocusCommand?.Execute(UnfocusCommandParameter);
    }

    private void OnInputTextChanged(object? sender, TextChangedEventArgs e)
    {
        // The clear button is rechecked on every text change, because it shows only while the
        // entry holds text.
        UpdateClearButton();
        TextChangedCommand?.Execute(TextChangedCommandParameter);
    }

    private void ClearIconSvgBtn_OnClicked(object? sender, EventArgs e)
    {
        // Clears through TextBoxEntryValue rather than the entry, so the property and any binding
        // on it receive the empty string.
        TextBoxEntryValue = string.Empty;
    }

    private void ShowPasswordButton_OnClicked(object? sender, EventArgs e) => SetPasswordShown(true);

    private void HidePasswordButton_OnClicked(object? sender, EventArgs e) => SetPasswordShown(false);

    /// <summary>
    /// Passing true removes the masking, hides the show button and shows the hide button; false
    /// reverses all three. IsPassword is left as it is, so the clear button stays hidden even while
    /// the text is revealed.
    /// </summary>
    private void SetPasswordShown(bool shown)
    {
        TextEntry.IsPassword = !shown;
        ShowPasswordButton.IsVisible = !shown;
        HidePasswordButton.IsVisible = shown;
    }

    private void UpdateClearButton()
    {
        // All six conditions must hold: the feature is on, the box is not a password box, it is
        // not disabled, it is not read-only (the Button role makes it read-only), no icon is set,
        // and there is text. For example, text "abc" with Icon set gives no clear button.
        ClearIconSvgBtn.IsVisible = ClearButtonVisible && !IsPassword && !Disabled && !TextEntry.IsReadOnly
                                    && string.IsNullOrEmpty(Icon) && !string.IsNullOrEmpty(TextEntry.Text);
    }

    private void UpdateDisabledState()
    {
        // After ApplyDisabledStyle, a false DisabledStyleVisible resets the border opacity to 1
        // and hides the disabled icon. The clear button is rechecked last because it depends on
        // Disabled.
        ApplyDisabledStyle(Disabled);
        if (!DisabledStyleVisible)
        {
            InputBorder.Opacity = 1.0;
            InputDisabledIcon.IsVisible = false;
        }
        UpdateClearButton();
    }

    private void SetSemanticDescription()
    {
        // A custom description wins and skips the generated one entirely.
        if (!string.IsNullOrEmpty(CustomSemanticDescription))
        {
            TextEntry.SetDescription(CustomSemanticDescription, Role);
            return;
        }
        // The ?? picks the placeholder only when LabelText is null; an empty label string is
        // passed as it is. For a password box the value is passed as null, so the text is left
        // out.
        SemanticHelper.SetDescription(TextEntry, LabelText ?? Placeholder ?? string.Empty, IsRequired,
            IsPassword ? null : TextBoxEntryValue, RequiredText, Role);
    }

    private static void OnSemanticDescriptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Does nothing while TextEntry is still null, as it is before InitializeComponent has
        // created it.
        if (bindable is TextBoxEntry { TextEntry: not null } textBox)
        {
            textBox.SetSemanticDescription();
        }
    }

    private static void LabelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        // The label shows only for a non-empty new value. The description is rebuilt because
        // SetSemanticDescription reads LabelText.
        textBox.IsLabelVisible = !string.IsNullOrEmpty(newValue as string);
        textBox.SetSemanticDescription();
    }

    private static void ErrorTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        var errorText = newValue as string;
        // An error text that is null or empty hides the error label.
        textBox.IsErrorTextVisible = !string.IsNullOrEmpty(errorText);
        // The error text becomes the entry's semantic hint. A null error text passes an empty
        // string rather than null.
        textBox.TextEntry.SetSemanticHintAndAnnounce(errorText ?? string.Empty, announce: false);
    }

    private static void IsErrorTextVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // For example, with hint "Min 8 characters", a visible error hides the hint, and the hint
        // returns once the error text is hidden.
        var textBox = (TextBoxEntry)bindable;
        // The hint gives way to the error message while the error is shown.
        textBox.IsHintTextVisible = !(bool)newValue && !string.IsNullOrEmpty(textBox.HintText);
    }

    private static void HintTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        // This is the same rule from the hint's side: a new hint appears only while no error text
        // is visible.
        textBox.IsHintTextVisible = !textBox.IsErrorTextVisible && !string.IsNullOrEmpty(newValue as string);
    }

    private static void TextColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        // A null or non-Color value sets the entry's text colour to null.
        textBox.TextEntry.TextColor = newValue as Color;
    }

    private static void IsErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        if ((bool)newValue)
        {
            textBox.SetControlState(ControlState.Errored);
        }
        else
        {
            // Clearing the error does not always return to Normal: an entry that still has focus
            // goes back to Focused.
            textBox.SetControlState(textBox.TextEntry.IsFocused ? ControlState.Focused : ControlState.Normal);
        }
    }

    private static void IsPasswordPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        var isPassword = (bool)newValue;
        textBox.TextEntry.IsPassword = isPassword;
        // Every change resets the reveal pair to its starting state: show button visible, hide
        // button hidden.
        textBox.ShowPasswordButton.IsVisible = true;
        textBox.HidePasswordButton.IsVisible = false;
        // The pair is shown only for a password box that is not disabled. For example, IsPassword
        // true with Disabled true masks the text but offers no way to reveal it.
        textBox.ShowHideImageButtons.IsVisible = isPassword && !textBox.Disabled;
        textBox.UpdateClearButton();
        textBox.SetSemanticDescription();
    }

    private static void IconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        var icon = newValue as string;
        textBox.InputIcon.Source = icon;
        // A null or empty icon hides the image. A non-empty icon also keeps the clear button
        // hidden (see UpdateClearButton).
        textBox.InputIcon.IsVisible = !string.IsNullOrEmpty(icon);
        textBox.UpdateClearButton();
    }

    private static void DisabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((TextBoxEntry)bindable).UpdateDisabledState();
    }

    private static void DisabledStyleVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((TextBoxEntry)bindable).UpdateDisabledState();
    }

    private static void RolePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var textBox = (TextBoxEntry)bindable;
        // A text box in the Button role only reacts to taps (TapCommand); its text is not typed or cleared.
        textBox.TextEntry.IsReadOnly = (global::Components.MAUI.Accessibility.Role)newValue == global::Components.MAUI.Accessibility.Role.Button;
        // Every role other than Button sets IsReadOnly to false, which overwrites a read-only
        // state set elsewhere. The clear button and description are refreshed because one checks
        // IsReadOnly and the other includes Role.
        textBox.UpdateClearButton();
        textBox.SetSemanticDescription();
    }
}
