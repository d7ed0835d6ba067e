/*
 * Device given by number and obeType; FailoverGeolocator uses the same JSON keys.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class Geolocator
{
    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("obeType")]
    public string ObeType { get; set; }
}
