/*
 * An event payload carrying a new location, fixed at construction behind a get-only property.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.EventArgs;

[ExcludeFromCodeCoverage]
public class GpsLocationChangedEventArgs : System.EventArgs
{
    public VeldeRenLocation Location { get; }

    public GpsLocationChangedEventArgs(VeldeRenLocation veldeRenLocation)
    {
        Location = veldeRenLocation;
    }
}
