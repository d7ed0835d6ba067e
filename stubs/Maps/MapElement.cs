// Stand-in for Microsoft.Maui.Controls.Maps.MapElement and Polyline: shapes drawn on a map.
namespace Microsoft.Maui.Controls.Maps;

public abstract class MapElement : Element
{
}

public class Polyline : MapElement
{
    /// <summary>The line's points, in order.</summary>
    public IList<Location> Geopath { get; } = new List<Location>();
}
