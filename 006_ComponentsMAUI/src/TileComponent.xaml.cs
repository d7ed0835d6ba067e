namespace Components.MAUI;
using Microsoft.Maui.Controls.Xaml;

/// <summary>
/// The TileComponent class represents a tile element in a user interface,
/// allowing for customization of background color and accessibility semantics.
/// </summary>
public partial class TileComponent
{
    /// <summary>
    /// Identifies the bindable property for the SemanticDescription property.
    /// </summary>
    public static readonly BindableProperty SemanticDescriptionProperty =
        BindableProperty.Create (propertyName: nameof (SemanticDescription),
            returnType: typeof (string),
            declaringType: typeof (TileComponent),
            propertyChanged: (bindable, oldValue, newValue) =>
                SemanticProperties.SetDescription (bindable, (string)newValue));

    /// <summary>
    /// Identifies the BackgroundColorProperty bindable property.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty =
        BindableProperty.Create (propertyName: nameof (BackgroundColor),
            returnType: typeof (Color),
            declaringType: typeof (TileComponent),
            defaultValue: Colors.Transparent);

    /// <summary>
    /// Represents a bindable property that determines if the content of a tile component is excluded from accessibility.
    /// </summary>
    public static readonly BindableProperty IsContentExcludedFromAccessibilityProperty =
        BindableProperty.Create (propertyName: nameof (IsContentExcludedFromAccessibility),
            returnType: typeof (bool),
            declaringType: typeof (TileComponent),
            defaultValue: true);

    /// <summary>
    /// Gets or sets the background color of the tile component.
    /// </summary>
    public Color BackgroundColor
    {
        // Defaults to Transparent; the template's Border takes this colour through its binding.
        get => (Color)GetValue (BackgroundColorProperty);
        set => SetValue (BackgroundColorProperty, value);
    }

    /// <summary>
    /// Gets or sets a descriptive text for the tile component to enhance accessibility.
    /// </summary>
    public string SemanticDescription
    {
        get => (string)GetValue (SemanticDescriptionProperty);
        set => SetValue (SemanticDescriptionProperty, value);
    }

    /// <summary>
    /// Determines whether the content of the TileComponent should be excluded from accessibility.
    /// </summary>
    /// <value>
    /// True if the content is excluded from accessibility; otherwise, false.
    /// </value>
    public bool IsContentExcludedFromAccessibility
    {
        // Defaults to true, so unless a caller sets false, the template's Border hides itself and
        // all inner content from accessibility tools.
        get => (bool)GetValue (IsContentExcludedFromAccessibilityProperty);

        set => SetValue (IsContentExcludedFromAccessibilityProperty, value);
    }

    /// <summary>
    /// Initializes a new instance of the TileComponent class.
    /// </summary>
    public TileComponent ()
    {
        // Must run first so the control template is applied; the template's Border binds to this
        // view by name for colour and accessibility exclusion.
        InitializeComponent ();
        // This reads SemanticDescription once, right after construction, so it is still the
        // default (null) here; a value assigned later by XAML or code is copied to the
        // semantic description by the property's change handler.
        SemanticProperties.SetDescription (this, SemanticDescription);
    }
}
