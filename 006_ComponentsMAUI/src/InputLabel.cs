/*
 * Shows a caption built from a text span and a required-marker span, with font, size, color, style
 * and accessibility text all driven by bindable properties on the control itself. The constructor
 * binds the spans and the control to those properties, using the control as the binding source. A
 * style change copies selected setters onto the text span and then sizes the marker to match.
 * IsRequired and LabelText changes both rebuild the semantic description, which appends a
 * localized "required" phrase when the field is required.
 */
using System.Runtime.CompilerServices;
using Components.MAUI.Constants;
using Components.MAUI.Localization;
using Components.MAUI.Providers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Components.MAUI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InputLabel
{
    /// <summary>
    /// Any change here rebuilds the semantic description through OnLabelTextChanged, so screen
    /// readers hear the new caption.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
    BindableProperty.Create(
      nameof(LabelText),
      typeof(string),
      typeof(InputLabel),
      null,
      BindingMode.TwoWay,
      propertyChanged: OnLabelTextChanged);

    public static readonly new BindableProperty LabelTextFontFamilyProperty =
        BindableProperty.Create(
          nameof(LabelTextFontFamily),
          typeof(string),
          typeof(InputLabel),
          "MontserratBold",
          BindingMode.TwoWay);

    public new static readonly BindableProperty LabelTextFontSizeProperty =
      BindableProperty.Create(
        nameof(LabelTextFontSize),
        typeof(double),
        typeof(InputLabel),
        (double)16,
        BindingMode.TwoWay);

    public new static readonly BindableProperty LabelTextColorProperty =
      BindableProperty.Create(
        nameof(LabelTextColor),
        typeof(Color),
        typeof(InputLabel),
        ColorsConstants.PrimaryTextColor,
        BindingMode.TwoWay);

    /// <summary>
    /// Defaults to false, so the marker span starts empty until the flag is set.
    /// </summary>
    public static readonly BindableProperty IsRequiredProperty =
      BindableProperty.Create(
        nameof(IsRequired),
        typeof(bool),
        typeof(InputLabel),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: IsRequiredPropertyChanged);

    /// <summary>
    /// Setting a style also runs LabelTextStylePropertyChanged, which copies the margin, font size,
    /// family and color setters onto the spans.
    /// </summary>
    public static readonly BindableProperty LabelTextStyleProperty =
      BindableProperty.Create(
        nameof(LabelTextStyle),
        typeof(Style),
        typeof(InputLabel),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: LabelTextStylePropertyChanged);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public new string LabelTextFontFamily
    {
        get => (string)GetValue(LabelTextFontFamilyProperty);
        set => SetValue(LabelTextFontFamilyProperty, value);
    }

    public new double LabelTextFontSize
    {
        get => (double)GetValue(LabelTextFontSizeProperty);
        set => SetValue(LabelTextFontSizeProperty, value);
    }

    public new Color LabelTextColor
    {
        get => (Color)GetValue(LabelTextColorProperty);
        set => SetValue(LabelTextColorProperty, value);
    }

    public bool IsRequired
    {
        get => (bool)GetValue(IsRequiredProperty);
        set => SetValue(IsRequiredProperty, value);
    }

    public Style LabelTextStyle
    {
        get => (Style)GetValue(LabelTextStyleProperty);
        set => SetValue(LabelTextStyleProperty, value);
    }

    public InputLabel()
    {
        InitializeComponent();
        // Each binding names this control as its source, so it follows the control's own
        // properties whatever BindingContext the page supplies.
        TextSpan.SetBinding(Span.TextProperty, new Binding(nameof(LabelText), source: this));
        TextSpan.SetBinding(Span.FontFamilyProperty, new Binding(nameof(LabelTextFontFamily), source: this));
        TextSpan.SetBinding(Label.FontFamilyProperty, new Binding(nameof(LabelTextFontFamily), source: this));
        RequiredSpan.SetBinding(Label.FontFamilyProperty, new Binding(nameof(LabelTextFontFamily), source: this));
        SetBinding(Label.FontSizeProperty, new Binding(nameof(LabelTextFontSize), source: this));
        RequiredSpan.SetBinding(Label.FontSizeProperty, new Binding(nameof(LabelTextFontSize), source: this));
        SetBinding(Label.TextColorProperty, new Binding(nameof(LabelTextColor), source: this));
        SetBinding(StyleProperty, new Binding(nameof(LabelTextStyle), source: this));
        Style = StylesProvider.InputLabel;
    }

    private static void IsRequiredPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var inputLabel = (InputLabel)bindable;
        // True shows an asterisk after the caption and false clears it.
        inputLabel.RequiredSpan.Text = (bool)newValue ? "*" : string.Empty;
        // The description depends on IsRequired, so it is rebuilt here as well.
        inputLabel.SetSemanticDescription();
    }

    private static new void OnLabelTextChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var inputLabel = (InputLabel)bindable;
        inputLabel.SetSemanticDescription();
    }

    private static void LabelTextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var inputLabel = (InputLabel)bindable;
        // A null or non-Style value returns early and leaves the current margin, font and color as
        // they are.
        if (newValue is not Style style)
        {
            return;
        }

        // Only setters declared directly in this style are read, and FirstOrDefault takes the
        // first one that matches each property.
        var margin = style.Setters.FirstOrDefault(x => x.Property == View.MarginProperty);

        if (margin != null)
        {
            inputLabel.Margin = (Thickness)margin.Value;
        }

        var labelTextFontSize = style.Setters.FirstOrDefault(x => x.Property == LabelTextFontSizeProperty);

        if (labelTextFontSize != null)
        {
            // These values go to TextSpan only, so the caption can differ from the control's own
            // bound font settings.
            inputLabel.TextSpan.FontSize = (double)labelTextFontSize.Value;
        }

        var labelTextFontFamily = style.Setters.FirstOrDefault(x => x.Property == LabelTextFontFamilyProperty);

        if (labelTextFontFamily != null)
        {
            inputLabel.TextSpan.FontFamily = (string)labelTextFontFamily.Value;
        }

        var labelTextColor = style.Setters.FirstOrDefault(x => x.Property == LabelTextColorProperty);

        if (labelTextColor != null)
        {
            inputLabel.TextSpan.TextColor = (Color)labelTextColor.Value;
        }

        // Runs whether or not the style had a font size setter, so the asterisk always ends up the
        // same size as the caption.
        inputLabel.RequiredSpan.FontSize = inputLabel.TextSpan.FontSize;
    }

    private void SetSemanticDescription()
    {
        // Returns without writing a description when the label is left out of the accessibility
        // tree, directly or through its parent.
        if (GetValue(AutomationProperties.IsInAccessibleTreeProperty) is false
            || GetValue(AutomationProperties.ExcludedWithChildrenProperty) is true)
        {
            return;
        }

        // For example, with IsRequired true and LabelText "Email", the description becomes "Email,
        // " followed by the localized required text. With IsRequired false, it is just "Email".
        SetValue(SemanticProperties.DescriptionProperty, IsRequired ? $"{LabelText}, {LocalizationResourceManager.Instance[nameof(Localization.Localization.Accessibility_TextBoxEntry_RequiredText)]}" : LabelText);
    }
}
