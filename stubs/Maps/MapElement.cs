// Stand-in for Microsoft.Maui.Controls.Maps.MapElement and Polyline: shapes drawn on a map.
namespace Microsoft.Maui.Controls.Maps;

public abstract class MapElement : Element
{
    public static readonly BindableProperty StrokeWidthProperty =
        BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(MapElement), 5f);

    /// <summary>The width of the element's outline.</summary>
    public float StrokeWidth
    {
        get => (float)GetValue(StrokeWidthProperty);
        set => SetValue(StrokeWidthProperty, value);
    }
}

public class Polyline : MapElement
{
    /// <summary>The line's points, in order.</summary>
    public IList<Location> Geopath { get; } = new List<Location>();
}
