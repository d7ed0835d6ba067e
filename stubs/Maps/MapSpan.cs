// Stand-in for Microsoft.Maui.Maps.MapSpan and MapType: a map region and the kind of map.
namespace Microsoft.Maui.Maps;

public class MapSpan
{
    private double _latitudeDegrees;
    private double _longitudeDegrees;

    /// <summary>A region around <paramref name="center"/>, spanning the given degrees (at most 90 of latitude and 180 of longitude).</summary>
    public MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center ?? throw new ArgumentNullException(nameof(center));
        LatitudeDegrees = latitudeDegrees;
        LongitudeDegrees = longitudeDegrees;
    }

    public Location Center { get; }

    public double LatitudeDegrees
    {
        get => _latitudeDegrees;
        set => _latitudeDegrees = Math.Clamp(value, 0, 90);
    }

    public double LongitudeDegrees
    {
        get => _longitudeDegrees;
        set => _longitudeDegrees = Math.Clamp(value, 0, 180);
    }
}

public enum MapType
{
    Street,
    Satellite,
    Hybrid,
}
