// Stand-in for Microsoft.Maui.Controls.Hosting's maps hook UseMauiMaps: registers the map's handler.
using Map = Microsoft.Maui.Controls.Maps.Map;
using Microsoft.Maui.Maps.Handlers;

namespace Microsoft.Maui.Controls.Hosting;

public static class MapsHostBuilderExtensions
{
    public static MauiAppBuilder UseMauiMaps(this MauiAppBuilder builder)
    {
        builder.ConfigureMauiHandlers(handlers => handlers.AddHandler<Map, MapHandler>());
        return builder;
    }
}
