/*
 * Builds a tile in code: an Image above a Label in a VerticalStackLayout, inside a Border whose
 * stroke shape is a rounded rectangle. Each bindable property copies its value into one child from
 * its propertyChanged callback. MAUI runs no such callback for a default value, so the field
 * initialisers give the children the same starting values as the property defaults: font size 14,
 * centred wrapped text, padding 10 by 7 and radius 4. The Border's background is bound to the
 * tile's own BackgroundColor rather than copied.
 */
using Components.MAUI.Accessibility;
using Microsoft.Maui.Controls.Shapes;

namespace Components.MAUI;

/// <summary>Tile with an icon over a label, in a rounded border; runs Command on tap.</summary>
public class TileButton : ButtonElement
{
    public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(TileButton),
        propertyChanged: (b, _, n) => ((TileButton)b)._icon.Source = n as ImageSource);

    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(TileButton),
        propertyChanged: (b, _, n) =>
        {
            var tile = (TileButton)b;
            tile._label.Text = n as string;
            // The tile's screen-reader description follows the same text, so a null ButtonText
            // sets both to null.
            SemanticProperties.SetDescription(tile, n as string);
        });

    public static readonly BindableProperty ButtonFontSizeProperty = BindableProperty.Create(nameof(ButtonFontSize), typeof(double), typeof(TileButton), 14d,
        propertyChanged: (b, _, n) => ((TileButton)b)._label.FontSize = (double)n);

    public static readonly BindableProperty ButtonLabelFontFamilyProperty = BindableProperty.Create(nameof(ButtonLabelFontFamily), typeof(string), typeof(TileButton),
        propertyChanged: (b, _, n) => ((TileButton)b)._label.FontFamily = n as string);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TileButton),
        propertyChanged: (b, _, n) => ((TileButton)b)._label.TextColor = n as Color);

    public static readonly BindableProperty LabelMarginProperty = BindableProperty.Create(nameof(LabelMargin), typeof(Thickness), typeof(TileButton), default(Thickness),
        propertyChanged: (b, _, n) => ((TileButton)b)._label.Margin = (Thickness)n);

    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(TileButton), TextAlignment.Center,
        propertyChanged: (b, _, n) => ((TileButton)b)._label.HorizontalTextAlignment = (TextAlignment)n);

    public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(TileButton), LineBreakMode.WordWrap,
        propertyChanged: (b, _, n) => ((TileButton)b)._label.LineBreakMode = (LineBreakMode)n);

    /// <summary>
    /// -1 is the Label default and means no line limit.
    /// </summary>
    public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(TileButton), -1,
        propertyChanged: (b, _, n) => ((TileButton)b)._label.MaxLines = (int)n);

    public static readonly BindableProperty ContentVerticalOptionsProperty = BindableProperty.Create(nameof(ContentVerticalOptions), typeof(LayoutOptions), typeof(TileButton), LayoutOptions.Center,
        propertyChanged: (b, _, n) => ((TileButton)b)._stack.VerticalOptions = (LayoutOptions)n);

    /// <summary>
    /// Thickness(10, 7) gives 10 on the left and right and 7 on the top and bottom.
    /// </summary>
    public static readonly BindableProperty TilePaddingProperty = BindableProperty.Create(nameof(TilePadding), typeof(Thickness), typeof(TileButton), new Thickness(10, 7),
        propertyChanged: (b, _, n) => ((TileButton)b)._border.Padding = (Thickness)n);

    /// <summary>
    /// A new RoundRectangle is made on each change. A value of 8 gives all four corners a radius of
    /// 8.
    /// </summary>
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(CornerRadius), typeof(TileButton), new CornerRadius(4),
        propertyChanged: (b, _, n) => ((TileButton)b)._border.StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)n });

    private readonly Image _icon = new() { HorizontalOptions = LayoutOptions.Center };
    private readonly Label _label = new() { HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.WordWrap, FontSize = 14 };
    private readonly VerticalStackLayout _stack = new() { VerticalOptions = LayoutOptions.Center };
    /// <summary>
    /// StrokeThickness 0 draws no outline, so the rounded shape shows only through the background
    /// colour.
    /// </summary>
    private readonly Border _border = new() { StrokeThickness = 0, Padding = new Thickness(10, 7), StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4) } };

    public TileButton()
    {
        // The order of these two calls puts the icon above the label.
        _stack.Children.Add(_icon);
        _stack.Children.Add(_label);
        _border.Content = _stack;
        // Because this is a binding and not a copy, later changes to the tile's BackgroundColor
        // reach the border as well.
        _border.SetBinding(BackgroundColorProperty, new Binding(nameof(BackgroundColor), source: this));
        Content = _border;
    }

    public ImageSource? IconImageSource
    {
        get => (ImageSource?)GetValue(IconImageSourceProperty);
        set => SetValue(IconImageSourceProperty, value);
    }

    public string? ButtonText
    {
        get => (string?)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public double ButtonFontSize
    {
        get => (double)GetValue(ButtonFontSizeProperty);
        set => SetValue(ButtonFontSizeProperty, value);
    }

    public string? ButtonLabelFontFamily
    {
        get => (string?)GetValue(ButtonLabelFontFamilyProperty);
        set => SetValue(ButtonLabelFontFamilyProperty, value);
    }

    public Color? TextColor
    {
        get => (Color?)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public Thickness LabelMargin
    {
        get => (Thickness)GetValue(LabelMarginProperty);
        set => SetValue(LabelMarginProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    public LineBreakMode LineBreakMode
    {
        get => (LineBreakMode)GetValue(LineBreakModeProperty);
        set => SetValue(LineBreakModeProperty, value);
    }

    public int MaxLines
    {
        get => (int)GetValue(MaxLinesProperty);
        set => SetValue(MaxLinesProperty, value);
    }

    public LayoutOptions ContentVerticalOptions
    {
        get => (LayoutOptions)GetValue(ContentVerticalOptionsProperty);
        set => SetValue(ContentVerticalOptionsProperty, value);
    }

    public Thickness TilePadding
    {
        get => (Thickness)GetValue(TilePaddingProperty);
        set => SetValue(TilePaddingProperty, value);
    }

    public CornerRadius BorderRadius
    {
        get => (CornerRadius)GetValue(BorderRadiusProperty);
        set => SetValue(BorderRadiusProperty, value);
    }
}
