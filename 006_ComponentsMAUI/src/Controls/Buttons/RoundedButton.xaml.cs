/*
 * A button with bindable Text and IconSource whose Border corners are rebuilt from the control's
 * height each time Height changes.
 */
using Components.MAUI.Constants;
using Microsoft.Maui.Controls.Shapes;

namespace Components.MAUI.Controls.Buttons;

public partial class RoundedButton : Accessibility.ButtonElement
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RoundedButton));
    public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(RoundedButton));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ImageSource IconSource
    {
        get => (ImageSource)GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public RoundedButton() => InitializeComponent();

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        // The corner radius is half the height, so the short ends come out fully round: a Height
        // of 48 gives a radius of 24.
        if (propertyName == nameof(Height))
        {
            Border.StrokeShape = new RoundRectangle
            {
                CornerRadius = Height / 2
            };
        }

        // The base call runs after the shape update so that other property change handling still
        // happens.
        base.OnPropertyChanged(propertyName);
    }
}
