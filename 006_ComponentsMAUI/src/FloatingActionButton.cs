/*
 * Defines a floating action button whose image path and background color are bindable properties,
 * so XAML bindings and styles can set them; the color starts as the shared focus color.
 */
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Components.MAUI;

public partial class FloatingActionButton : ButtonElement
{
    /// <summary>
    /// Holds the image as a plain string path, not an ImageSource object, and stays null until set.
    /// </summary>
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(FloatingActionButton), null);
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(FloatingActionButton), ColorsConstants.FocusColor);

    public string ImageSource
    {
        get => (string)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }
    public FloatingActionButton()
	{
		// Builds the child elements declared in the markup for this partial class.
		InitializeComponent();
    }
}
