// Stand-in for Microsoft.Maui.Maps.Handlers.MapHandler: the map's handler. Like MAUI's own
// handlers on plain net10.0 it has no platform view to make: nothing is drawn here.
using Map = Microsoft.Maui.Controls.Maps.Map;
using Microsoft.Maui.Handlers;

namespace Microsoft.Maui.Maps.Handlers;

public class MapHandler : ViewHandler<Map, object>
{
    public static readonly IPropertyMapper<Map, MapHandler> Mapper = new PropertyMapper<Map, MapHandler>(ViewMapper);

    public MapHandler() : base(Mapper)
    {
    }

    protected override object CreatePlatformView()
        => throw new PlatformNotSupportedException("A map is drawn only by a platform; plain net10.0 has none.");
}
