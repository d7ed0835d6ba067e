/*
 * Vehicle description stored in ride history. Every field is a string, including category and
 * co2EmissionClass, unlike the int fields of the ride configuration Vehicle, and the plate key
 * here is "licensePlate".
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class VehicleTolled
{
    [JsonProperty("brand")]
    public string Brand { get; set; }

    [JsonProperty("category")]
    public string Category { get; set; }

    [JsonProperty("emissionClass")]
    public string EmissionClass { get; set; }

    [JsonProperty("licensePlate")]
    public string LicensePlate { get; set; }

    [JsonProperty("model")]
    public string Model { get; set; }

    [JsonProperty("weightCategory")]
    public string WeightCategory { get; set; }

    [JsonProperty("co2EmissionClass")]
    public string Co2EmissionClass { get; set; }
}
