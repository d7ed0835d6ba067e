using veldeRen.Application.Contracts.Helpers;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Helpers;

/// <summary>
/// Builds app locations and measures distances (metres) and bearings (degrees) between them.
/// </summary>
public class LocationHelper : ILocationHelper
{
    private const double EarthRadiusInMeters = 6_371_000;

    public VeldeRenLocation CreateLocation(DateTimeOffset timestamp, double latitude, double longitude, bool isFromMockProvider,
        double? speed = null, double? altitude = null, double? accuracy = null, double? bearing = null)
        => new(timestamp, latitude, longitude, isFromMockProvider, speed, altitude, accuracy, bearing);

    /// <summary>
    /// Great-circle (haversine) distance, with the height difference added by Pythagoras.
    /// </summary>
    public double GetDistanceBetween(double latitude1, double latitude2, double longitude1, double longitude2, double startAltitude, double endAltitude)
    {
        var latitudeDistance = ToRadians(latitude2 - latitude1);
        var longitudeDistance = ToRadians(longitude2 - longitude1);
        var a = Math.Sin(latitudeDistance / 2) * Math.Sin(latitudeDistance / 2)
                + Math.Cos(ToRadians(latitude1)) * Math.Cos(ToRadians(latitude2))
                * Math.Sin(longitudeDistance / 2) * Math.Sin(longitudeDistance / 2);
        var distance = EarthRadiusInMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        var height = startAltitude - endAltitude;

        return Math.Sqrt(distance * distance + height * height);
    }

    /// <summary>
    /// Initial bearing from the last location to the new one, 0 to 360 degrees clockwise from north.
    /// </summary>
    public double GetBearingBetweenPoints(VeldeRenLocation newLocation, VeldeRenLocation lastLocation)
    {
        var latitude1 = ToRadians(lastLocation.Latitude);
        var latitude2 = ToRadians(newLocation.Latitude);
        var longitudeDistance = ToRadians(newLocation.Longitude - lastLocation.Longitude);
        var y = Math.Sin(longitudeDistance) * Math.Cos(latitude2);
        var x = Math.Cos(latitude1) * Math.Sin(latitude2) - Math.Sin(latitude1) * Math.Cos(latitude2) * Math.Cos(longitudeDistance);

        return (ToDegrees(Math.Atan2(y, x)) + 360) % 360;
    }

    /// <summary>
    /// The smaller angle between the two bearings, 0 to 180 degrees.
    /// </summary>
    public double GetBearingDifferenceAbs(double lastBearing, double newBearing)
    {
        var difference = Math.Abs(newBearing - lastBearing) % 360;

        return difference > 180 ? 360 - difference : difference;
    }

    private static double ToRadians(double degrees) => degrees * Math.PI / 180;

    private static double ToDegrees(double radians) => radians * 180 / Math.PI;
}
