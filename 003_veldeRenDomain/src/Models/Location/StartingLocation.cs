using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Location;

/// <summary>
/// Where and when (Unix milliseconds) the current ride started.
/// </summary>
[ExcludeFromCodeCoverage]
public class StartingLocation
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public long Time { get; set; }
}
