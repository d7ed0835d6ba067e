/*
 * Vehicle as referenced by a SENT item: license plate plus a geolocator and a failover geolocator,
 * each under its own JSON key.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class SentVehicle
{
    [JsonProperty("licensePlateNumber")]
    public string LicensePlateNumber { get; set; }

    [JsonProperty("geolocator")]
    public Geolocator Geolocator { get; set; }

    [JsonProperty("failoverGeolocator")]
    public FailoverGeolocator FailoverGeolocator { get; set; }
}
