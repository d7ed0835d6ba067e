/*
 * Declares location maths: building a VeldeRenLocation from raw fix data, the distance between two
 * points including their altitudes, and bearings between locations.
 */
using System;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts.Helpers;

public interface ILocationHelper
{
    /// <summary>
    /// Only the timestamp, the coordinates and the mock-provider flag are required. Speed,
    /// altitude, accuracy and bearing are nullable and default to null.
    /// </summary>
    VeldeRenLocation CreateLocation(
        DateTimeOffset timestamp,
        double latitude,
        double longitude,
        bool isFromMockProvider,
        double? speed = null,
        double? altitude = null,
        double? accuracy = null,
        double? bearing = null);

    /// <summary>
    /// The parameters group both latitudes first, then both longitudes, rather than point by point.
    /// Callers must pass lat1, lat2, lon1, lon2.
    /// </summary>
    double GetDistanceBetween(
        double latitude1,
        double latitude2,
        double longitude1,
        double longitude2,
        double startAltitude,
        double endAltitude);

    /// <summary>
    /// The new location comes first and the last location second.
    /// </summary>
    double GetBearingBetweenPoints(VeldeRenLocation newLocation, VeldeRenLocation lastLocation);

    double GetBearingDifferenceAbs(double lastBearing, double newBearing);
}
