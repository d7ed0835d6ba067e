/*
 * Lays out an optional icon, a stack with the title and subtitle, and a fixed arrow image in a
 * three-column grid on top of ButtonElement. Each bindable property's callback writes straight
 * into its child view and shows or hides it, so unset parts are not shown.
 */
using Components.MAUI.Accessibility;

namespace Components.MAUI;

/// <summary>List-item button: an optional icon, a title with an optional subtitle, and an arrow; runs Command on tap.</summary>
public class ComplexItemButton : ButtonElement
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ComplexItemButton),
        propertyChanged: (b, _, n) =>
        {
            var button = (ComplexItemButton)b;
            button._title.Text = n as string;
            // The title also becomes the whole button's screen-reader description, so a renamed
            // item is read out with its new text.
            SemanticProperties.SetDescription(button, n as string);
        });

    public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(ComplexItemButton),
        propertyChanged: (b, _, n) =>
        {
            var button = (ComplexItemButton)b;
            button._subTitle.Text = n as string;
            button._subTitle.IsVisible = !string.IsNullOrEmpty(n as string);
        });

    public static readonly BindableProperty LeftIconProperty = BindableProperty.Create(nameof(LeftIcon), typeof(ImageSource), typeof(ComplexItemButton),
        propertyChanged: (b, _, n) =>
        {
            var button = (ComplexItemButton)b;
            button._leftIcon.Source = n as ImageSource;
            // Any non-null source shows the icon, and setting null hides it again.
            button._leftIcon.IsVisible = n is not null;
        });

    /// <summary>
    /// Starts hidden because propertyChanged does not run while LeftIcon stays at its null default.
    /// </summary>
    private readonly Image _leftIcon = new() { WidthRequest = 24, HeightRequest = 24, IsVisible = false, VerticalOptions = LayoutOptions.Center };
    private readonly Label _title = new();
    private readonly Label _subTitle = new() { IsVisible = false };

    public ComplexItemButton()
    {
        // The icon and arrow columns size to their 24-unit and 16-unit images, and the Star column
        // gives the text the rest of the width.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto)),
            ColumnSpacing = 12
        };
        grid.Add(_leftIcon, 0);
        grid.Add(new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Children = { _title, _subTitle } }, 1);
        // The arrow image is looked up by the name arrow_right among the app's image resources.
        grid.Add(new Image { Source = "arrow_right", WidthRequest = 16, HeightRequest = 16, VerticalOptions = LayoutOptions.Center }, 2);
        Content = grid;
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? SubTitle
    {
        get => (string?)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public ImageSource? LeftIcon
    {
        get => (ImageSource?)GetValue(LeftIconProperty);
        set => SetValue(LeftIconProperty, value);
    }
}
