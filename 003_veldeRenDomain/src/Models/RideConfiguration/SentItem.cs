/*
 * One SENT entry in ride configuration: number, start and end timestamps, an int status,
 * sentPuescStatus text, trailer, vehicle and both addresses.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class SentItem
{
    [JsonProperty("sentNumber")]
    public string SentNumber { get; set; }

    /// <summary>
    /// Timestamps are longs here but strings in the ride history SENT types, so copying between
    /// them needs conversion.
    /// </summary>
    [JsonProperty("startTimestamp")]
    public long StartTimestamp { get; set; }

    [JsonProperty("endTimestamp")]
    public long EndTimestamp { get; set; }

    [JsonProperty("sentStatus")]
    public int SentStatus { get; set; }

    [JsonProperty("sentPuescStatus")]
    public string SentPuescStatus { get; set; }

    [JsonProperty("trailer")]
    public Trailer Trailer { get; set; }

    [JsonProperty("vehicle")]
    public SentVehicle Vehicle { get; set; }

    [JsonProperty("deliveryAddress")]
    public DeliveryAddress DeliveryAddress { get; set; }

    [JsonProperty("loadingAddress")]
    public LoadingAddress LoadingAddress { get; set; }
}
