/*
 * Map extension that centres and zooms a map on the box spanned by a pin sequence. It reads only
 * the first and last pins, so any pins in between do not affect the region.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls.Maps;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace veldeRen.Extensions;

[ExcludeFromCodeCoverage]
public static class MapExtensions
{
    public static void SetPositionBetweenPins(this Map map, IEnumerable<Pin> pins)
    {
        if (map == null)
        {
            return;
        }
        
        var pinsList = pins.ToList();
        
        var firstPin = pinsList.FirstOrDefault();
        var lastPin = pinsList.LastOrDefault();
        
        // Empty pin lists return here; a single pin counts as both first and last.
        if (firstPin == null || lastPin == null)
        {
            return;
        }

        double minLat = Math.Min(firstPin.Location.Latitude, lastPin.Location.Latitude);
        double maxLat = Math.Max(firstPin.Location.Latitude, lastPin.Location.Latitude);
        double minLon = Math.Min(firstPin.Location.Longitude, lastPin.Location.Longitude);
        double maxLon = Math.Max(firstPin.Location.Longitude, lastPin.Location.Longitude);

        double centerLat = (minLat + maxLat) / 2;
        double centerLon = (minLon + maxLon) / 2;

        double latDelta = maxLat - minLat;
        double lonDelta = maxLon - minLon;

        // Padding is half the larger span, but at least 0.01 degrees. For pins at (10, 20) and
        // (12, 21), the centre is (11, 20.5) and the deltas are 2 and 1. Padding is 1, giving
        // spans of 3 by 2. For two identical pins the spans are both 0.01.
        double padding = Math.Max(Math.Max(latDelta, lonDelta) * 0.5, 0.01);

        var newRegion = new Microsoft.Maui.Maps.MapSpan(
            new Microsoft.Maui.Devices.Sensors.Location(centerLat, centerLon),
            latDelta + padding,
            lonDelta + padding
        );

        map.MoveToRegion(newRegion);
    }
}
