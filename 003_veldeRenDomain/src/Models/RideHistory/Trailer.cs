/*
 * Ride history trailer, keyed "licensePlateNumber", spelled unlike the ride configuration Trailer
 * key.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class Trailer
{
    [JsonProperty("licensePlateNumber")]
    public string LicensePlateNumber { get; set; }
}
