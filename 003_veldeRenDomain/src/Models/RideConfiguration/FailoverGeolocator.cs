/*
 * Device described by number and obeType, using the same JSON keys as Geolocator.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class FailoverGeolocator
{
    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("obeType")]
    public string ObeType { get; set; }
}
