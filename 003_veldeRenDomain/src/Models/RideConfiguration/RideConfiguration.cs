/*
 * Root of the ride configuration JSON, holding the vehicle and SENT configuration next to ride
 * flags, a type code and a timestamp.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class RideConfiguration
{
    [JsonProperty("duringRide")]
    public bool DuringRide { get; set; }

    /// <summary>
    /// JSON keys mix cases, e.g. "Type" and "Timestamp" beside "duringRide". Newtonsoft still
    /// matches them case-insensitively on read, but writes these exact names.
    /// </summary>
    [JsonProperty("Type")]
    public int Type { get; set; }

    [JsonProperty("monitoringDeviceId")]
    public string MonitoringDeviceId { get; set; }

    [JsonProperty("Timestamp")]
    public long Timestamp { get; set; }

    [JsonProperty("Vehicle")]
    public Vehicle Vehicle { get; set; }

    [JsonProperty("WeightCategoryIncreased")]
    public bool WeightCategoryIncreased { get; set; }

    [JsonProperty("SENTConfig")]
    public SENTConfig SENTConfig { get; set; }
}
