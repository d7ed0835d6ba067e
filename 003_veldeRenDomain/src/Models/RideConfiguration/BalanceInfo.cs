/*
 * Balance state of a billing account as JSON: an initialization flag, priority text, an update
 * timestamp held as a long, and a numeric value.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class BalanceInfo
{
    [JsonProperty("isInitialized")]
    public bool IsInitialized { get; set; }

    [JsonProperty("priority")]
    public string Priority { get; set; }

    [JsonProperty("updateAtTimestamp")]
    public long UpdateAtTimestamp { get; set; }

    [JsonProperty("value")]
    public double Value { get; set; }
}
