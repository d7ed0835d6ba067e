/*
 * Vehicle of a selected SENT entry in history: a license plate and one geolocator, with no
 * failover geolocator.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class VehicleSent
{
    [JsonProperty("geolocator")]
    public Geolocator Geolocator { get; set; }

    [JsonProperty("licensePlateNumber")]
    public string LicensePlateNumber { get; set; }
}
