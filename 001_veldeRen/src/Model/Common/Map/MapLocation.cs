using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Devices.Sensors;

namespace veldeRen.Model.Common.Map
{
    /// <summary>
    /// A labelled point shown as a pin on a map.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MapLocation
    {
        public string Label { get; set; }

        public Location Location { get; set; }
    }
}
