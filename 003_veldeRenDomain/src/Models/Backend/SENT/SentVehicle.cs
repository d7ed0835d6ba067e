using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.SENT;

/// <summary>
/// Vehicle in a SENT record with its primary and failover units.
/// </summary>
[ExcludeFromCodeCoverage]
public class SentVehicle
{
    /// <summary>
    /// Vehicle unit
    /// </summary>
    public Geolocator FailoverGeolocator { get; set; }

    /// <summary>
    /// GNSS unit
    /// </summary>
    public Geolocator Geolocator { get; set; }

    public string LicensePlateNumber { get; set; }
}
