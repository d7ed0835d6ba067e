using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// A journey or location event with its fix.
/// </summary>
[ExcludeFromCodeCoverage]
public class Location : LocationWithoutLocation
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public double Altitude { get; set; }

    public double GpsSpeed { get; set; }

    public double Accuracy { get; set; }

    public double GpsHeading { get; set; }
}
