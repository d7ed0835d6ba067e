using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Location;

/// <summary>
/// A position fix as the app keeps it; optional readings are null when the provider did not give them.
/// </summary>
[ExcludeFromCodeCoverage]
public class VeldeRenLocation
{
    public VeldeRenLocation()
    {
    }

    public VeldeRenLocation(DateTimeOffset timestamp, double latitude, double longitude, bool isFromMockProvider,
        double? speed = null, double? altitude = null, double? accuracy = null, double? bearing = null)
    {
        Timestamp = timestamp;
        Latitude = latitude;
        Longitude = longitude;
        IsFromMockProvider = isFromMockProvider;
        Speed = speed;
        Altitude = altitude;
        Accuracy = accuracy;
        Bearing = bearing;
    }

    public DateTimeOffset Timestamp { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public bool IsFromMockProvider { get; set; }

    public double? Speed { get; set; }

    public double? Altitude { get; set; }

    public double? Accuracy { get; set; }

    public double? Bearing { get; set; }
}
