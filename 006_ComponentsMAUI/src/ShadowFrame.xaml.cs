/*
 * Defines a content view with four bindable properties: background color, border stroke shape,
 * border thickness and an active flag. Each CLR property only reads and writes its
 * BindableProperty, so bindings, styles and direct sets all share one value store.
 */
using Components.MAUI.Constants;
using Components.MAUI.Settings;
using Microsoft.Maui.Controls.Shapes;

namespace Components.MAUI;
public partial class ShadowFrame : ContentView
{
    /// <summary>
    /// Backed by its own BackgroundColorProperty rather than the one inherited from VisualElement,
    /// so the two values are stored separately.
    /// </summary>
    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    public Shape BorderStrokeShape
    {
        get => (Shape)GetValue(BorderStrokeShapeProperty);
        set => SetValue(BorderStrokeShapeProperty, value);
    }

    public double BorderThickness
    {
        get => (double)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    public bool IsActive
    {
        get => (bool)GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

	public ShadowFrame()
	{
		InitializeComponent();
	}

    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ShadowFrame), Colors.Transparent);
    /// <summary>
    /// The default RoundRectangle is created once, so every ShadowFrame left at the default shares
    /// that same shape instance.
    /// </summary>
    public static readonly BindableProperty BorderStrokeShapeProperty = BindableProperty.Create(nameof(BorderStrokeShape), typeof(Shape), typeof(ShadowFrame), new RoundRectangle { CornerRadius = Settings.Settings.DefaultBorderRadius });
    public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(ShadowFrame), 1.0);
    public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(ShadowFrame), false);
}
