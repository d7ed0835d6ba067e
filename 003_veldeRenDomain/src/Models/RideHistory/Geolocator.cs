/*
 * Device given by number and obeType, with the same keys as the ride configuration Geolocator but
 * as a separate type.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class Geolocator
{
    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("obeType")]
    public string ObeType { get; set; }
}
