/*
 * Shows one Image with animation turned on and maps the three bindable properties onto its source
 * and its size requests.
 */
namespace Components.MAUI;

/// <summary>Plays an animated image (a GIF named by <see cref="GifSource"/>) at the given size.</summary>
public class GifComponent : ContentView
{
    /// <summary>
    /// A null or empty name clears the image instead of loading a file.
    /// </summary>
    public static readonly BindableProperty GifSourceProperty = BindableProperty.Create(nameof(GifSource), typeof(string), typeof(GifComponent),
        propertyChanged: (b, _, n) => ((GifComponent)b)._image.Source = n is string name && !string.IsNullOrEmpty(name) ? ImageSource.FromFile(name) : null);

    /// <summary>
    /// In MAUI, -1 means no size request, so by default the image sizes itself. For example, a
    /// GifHeight of 120 with a width of -1 fixes the height and leaves the width to layout.
    /// </summary>
    public static readonly BindableProperty GifHeightProperty = BindableProperty.Create(nameof(GifHeight), typeof(double), typeof(GifComponent), -1d,
        propertyChanged: (b, _, n) => ((GifComponent)b)._image.HeightRequest = (double)n);

    public static readonly BindableProperty GifWidthProperty = BindableProperty.Create(nameof(GifWidth), typeof(double), typeof(GifComponent), -1d,
        propertyChanged: (b, _, n) => ((GifComponent)b)._image.WidthRequest = (double)n);

    /// <summary>
    /// The animation plays as soon as a source loads, and AspectFit keeps the image's proportions
    /// inside the requested size.
    /// </summary>
    private readonly Image _image = new() { IsAnimationPlaying = true, Aspect = Aspect.AspectFit };

    public GifComponent() => Content = _image;

    public string GifSource
    {
        get => (string)GetValue(GifSourceProperty);
        set => SetValue(GifSourceProperty, value);
    }

    public double GifHeight
    {
        get => (double)GetValue(GifHeightProperty);
        set => SetValue(GifHeightProperty, value);
    }

    public double GifWidth
    {
        get => (double)GetValue(GifWidthProperty);
        set => SetValue(GifWidthProperty, value);
    }
}
