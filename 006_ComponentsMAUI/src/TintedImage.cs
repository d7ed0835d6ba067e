/*
 * Extends the MAUI Image with a bindable TintColor, applied through a CommunityToolkit icon tint
 * behavior that is created on the first color change and reused after that.
 */
namespace Components.MAUI;

public class TintedImage : Image
{
    /// <summary>
    /// Holds the one tint behavior this image owns; it stays null until TintColor first changes.
    /// </summary>
    private CommunityToolkit.Maui.Behaviors.IconTintColorBehavior?        _tintBehavior;
    public static readonly BindableProperty TintColorProperty =
        BindableProperty.Create (nameof (TintColor),
            returnType: typeof (Color),
            declaringType: typeof (TintedImage),
            propertyChanged: TintColorPropertyChanged);

    public Color TintColor
    {
        get => (Color)GetValue (TintColorProperty);
        set => SetValue (TintColorProperty, value);
    }

    private static void TintColorPropertyChanged (BindableObject bindable,
        object                                                   oldValue,
        object                                                   newValue)
    {
        if (bindable is not TintedImage image)
            return;

        var newColor = newValue as Color;

        // Creating the behavior only once stops repeated color changes from adding several tint
        // behaviors to the image.
        if (image._tintBehavior == null)
        {
            image._tintBehavior = new CommunityToolkit.Maui.Behaviors.IconTintColorBehavior {TintColor = newColor};
            image.Behaviors.Add (image._tintBehavior);
        }
        else
        {
            image._tintBehavior.TintColor = newColor;
        }
    }
}
