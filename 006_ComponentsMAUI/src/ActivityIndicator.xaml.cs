/*
 * Wraps a GIF image and a text label into one loading indicator whose look is set through five
 * bindable properties. The constructor binds each child control's property to the matching
 * property of this view, so a value set in XAML or code flows straight to the children. Defaults
 * come from the property registrations. The text default is read from the localization manager
 * once, when the type is first initialized, so later culture changes do not alter it.
 */
using Components.MAUI.Constants;
using Components.MAUI.Localization;
using Components.MAUI.Settings;

namespace Components.MAUI;

public partial class ActivityIndicator : ContentView
{
    public ActivityIndicator()
    {
        // Must run before the bindings, since it creates IndicatorImg and IndicatorTxt from the
        // XAML.
        InitializeComponent();

        // Using this view as the binding source, not the inherited BindingContext, keeps the
        // bindings working whatever context a page assigns.
        IndicatorImg.SetBinding(GifComponent.GifSourceProperty,
            new Binding(nameof(IndicatorImage), BindingMode.Default, null, null, null, source: this));

        IndicatorTxt.SetBinding(Label.TextProperty,
            new Binding(nameof(IndicatorText), BindingMode.Default, null, null, null, source: this));

        IndicatorTxt.SetBinding(Label.FontFamilyProperty,
            new Binding(nameof(IndicatorTextFontFamily), BindingMode.Default, null, null, null, source: this));

        IndicatorTxt.SetBinding(Label.FontSizeProperty,
            new Binding(nameof(IndicatorTextFontSize), BindingMode.Default, null, null, null, source: this));

        IndicatorTxt.SetBinding(Label.TextColorProperty,
            new Binding(nameof(IndicatorTextColor), BindingMode.Default, null, null, null,
                source: this));
    }

    public static readonly BindableProperty IndicatorImageProperty = BindableProperty.Create(
        nameof(IndicatorImage),
        typeof(string),
        typeof(ActivityIndicator),
        "loader.gif"
    );

    public static readonly BindableProperty IndicatorTextProperty = BindableProperty.Create(
        nameof(IndicatorText),
        typeof(string),
        typeof(ActivityIndicator),
        LocalizationResourceManager.Instance["Loading"]
    );

    public static readonly BindableProperty IndicatorTextFontFamilyProperty = BindableProperty.Create(
        nameof(IndicatorTextFontFamily),
        typeof(string),
        typeof(ActivityIndicator),
        "MontserratRegular"
    );

    /// <summary>
    /// The default is written as 14.0 because it must match the registered double type.
    /// </summary>
    public static readonly BindableProperty IndicatorTextFontSizeProperty = BindableProperty.Create(
        nameof(IndicatorTextFontSize),
        typeof(double),
        typeof(ActivityIndicator),
        14.0
    );

    /// <summary>
    /// No default is given, so the color is null until set.
    /// </summary>
    public static readonly BindableProperty IndicatorTextColorProperty = BindableProperty.Create(
        nameof(IndicatorTextColor),
        typeof(Color),
        typeof(ActivityIndicator)
    );

    public string IndicatorImage
    {
        get => (string)GetValue(IndicatorImageProperty);
        set => SetValue(IndicatorImageProperty, value);
    }

    public string IndicatorText
    {
        get => (string)GetValue(IndicatorTextProperty);
        set => SetValue(IndicatorTextProperty, value);
    }

    public string IndicatorTextFontFamily
    {
        get => (string)GetValue(IndicatorTextFontFamilyProperty);
        set => SetValue(IndicatorTextFontFamilyProperty, value);
    }

    public double IndicatorTextFontSize
    {
        get => (double)GetValue(IndicatorTextFontSizeProperty);
        set => SetValue(IndicatorTextFontSizeProperty, value);
    }

    public Color IndicatorTextColor
    {
        get => (Color)GetValue(IndicatorTextColorProperty);
        set => SetValue(IndicatorTextColorProperty, value);
    }
}
