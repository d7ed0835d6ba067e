/*
 * Accordion is a Grid-based header whose icon image and screen-reader description follow its
 * bindable properties. Changes to Text, AdditionalText or Expanded reach static property-changed
 * callbacks, which cast the bindable back to Accordion and rebuild the description; a change to
 * Expanded also swaps the icon. The constructor must run InitializeComponent before it touches
 * Icon, then sets the starting icon and description itself, because MAUI does not raise change
 * callbacks for default values.
 */
using System.ComponentModel;
using System.Windows.Input;
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Components.MAUI.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Components.MAUI;

public partial class Accordion : Grid
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Accordion), default(ICommand), BindingMode.TwoWay);

    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Accordion), 20.0);

    public static readonly BindableProperty AdditionalTextFontSizeProperty =
        BindableProperty.Create(nameof(AdditionalTextFontSize), typeof(double), typeof(Accordion), 0.0, BindingMode.TwoWay);

    /// <summary>
    /// Only Text, AdditionalText and Expanded have change callbacks, so setting
    /// AdditionalTextDescription or either semantic state string alone leaves the announced text
    /// unchanged until one of those three changes.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(Accordion), "Dodatkowe informacje", BindingMode.TwoWay, null, TextPropertyChanged);

    public static readonly BindableProperty AdditionalTextProperty =
        BindableProperty.Create(nameof(AdditionalText), typeof(string), typeof(Accordion), null, BindingMode.TwoWay, null, AdditionalTextPropertyChanged);

    public static readonly BindableProperty AdditionalTextDescriptionProperty =
        BindableProperty.Create(nameof(AdditionalTextDescription), typeof(string), typeof(Accordion), null, BindingMode.OneWay);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Accordion), defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Two-way, so a toggle made inside the control can flow back to a bound view model; every
    /// change goes through ExpandedPropertyChanged.
    /// </summary>
    public static readonly BindableProperty ExpandedProperty =
        BindableProperty.Create(nameof(Expanded), typeof(bool), typeof(Accordion), null, BindingMode.TwoWay, null, ExpandedPropertyChanged);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Accordion), ColorsConstants.PrimaryTextColor);

    public static readonly BindableProperty AdditionalTextColorProperty =
        BindableProperty.Create(nameof(AdditionalTextColor), typeof(Color), typeof(Accordion), ColorsConstants.PrimaryTextColor);

    public static readonly BindableProperty SemanticExpandedDescriptionProperty =
        BindableProperty.Create(nameof(SemanticExpandedDescription), typeof(string), typeof(Accordion), "sekcja rozwinięta");

    public static readonly BindableProperty SemanticNonExpandedDescriptionProperty =
        BindableProperty.Create(nameof(SemanticNonExpandedDescription), typeof(string), typeof(Accordion), "sekcja zwinięta");

    /// <summary>
    /// The icon shows the action on offer: an expanded section displays CollapseIcon and a
    /// collapsed one displays ExpandIcon.
    /// </summary>
    private const string CollapseIcon = "collapse_icon";
    private const string ExpandIcon = "expand_icon";

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public bool Expanded
    {
        get => (bool)GetValue(ExpandedProperty);
        set => SetValue(ExpandedProperty, value);
    }

    /// <summary>
    /// The converter lets XAML give FontSize as a named size as well as a number.
    /// </summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public double AdditionalTextFontSize
    {
        get => (double)GetValue(AdditionalTextFontSizeProperty);
        set => SetValue(AdditionalTextFontSizeProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string AdditionalText
    {
        get => (string)GetValue(AdditionalTextProperty);
        set => SetValue(AdditionalTextProperty, value);
    }

    public string AdditionalTextDescription
    {
        get => (string)GetValue(AdditionalTextDescriptionProperty);
        set => SetValue(AdditionalTextDescriptionProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public Color AdditionalTextColor
    {
        get => (Color)GetValue(AdditionalTextColorProperty);
        set => SetValue(AdditionalTextColorProperty, value);
    }

    public string SemanticExpandedDescription
    {
        get => (string)GetValue(SemanticExpandedDescriptionProperty);
        set => SetValue(SemanticExpandedDescriptionProperty, value);
    }

    public string SemanticNonExpandedDescription
    {
        get => (string)GetValue(SemanticNonExpandedDescriptionProperty);
        set => SetValue(SemanticNonExpandedDescriptionProperty, value);
    }

    /// <summary>
    /// Rebuilds the description so the spoken heading follows the new Text.
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var accordion = (Accordion)bindable;
        accordion.SetSemanticDescription();
    }

    private static void AdditionalTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) => ((Accordion)bindable).SetSemanticDescription();

    private static void ExpandedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var accordion = (Accordion)bindable;

        // newValue is unboxed straight to bool, so the icon always matches the stored state.
        if ((bool)newValue)
        {
            accordion.Icon.Source = CollapseIcon;
        }
        else
        {
            accordion.Icon.Source = ExpandIcon;
        }

        // Rebuilt after the icon swap so that screen readers announce the new expanded or
        // collapsed state.
        accordion.SetSemanticDescription();
    }

    public Accordion()
    {
        // InitializeComponent creates the XAML-named Icon element, so Icon cannot be used before
        // this call.
        InitializeComponent();
        // Matches Expanded's starting value of false; without this the icon would stay empty until
        // Expanded first changes.
        Icon.Source = ExpandIcon;

        // Builds the first description from default values, since no callback has run yet.
        SetSemanticDescription();
    }

    private void SetSemanticDescription()
    {
        // A non-null AdditionalTextDescription replaces the visible AdditionalText in speech only;
        // when it is null, the visible text is spoken.
        var additionalText = AdditionalTextDescription ?? AdditionalText;
        var stateDescription = Expanded ? SemanticExpandedDescription : SemanticNonExpandedDescription;

        // Example: Text "Details", AdditionalText "3 items", no description and Expanded false
        // give "Details, nagłówek, 3 items sekcja zwinięta"; a null additionalText interpolates as
        // empty and leaves two spaces before the state.
        var accessibilityText = $"{Text}, nagłówek, {additionalText} {stateDescription}";

        // The whole string goes to SemanticHelper as a single description for this Grid, together
        // with Role.Default.
        SemanticHelper.SetDescription(this, accessibilityText, Role.Default);
    }
}
