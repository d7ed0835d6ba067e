/*
 * One selected SENT entry in ride history: number, status, start and end times, trailer, vehicle
 * and both addresses. Status and timestamps are strings, unlike SentItem's int status and long
 * timestamps.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class SelectedSentList
{
    [JsonProperty("deliveryAddress")]
    public DeliveryAddress DeliveryAddress { get; set; }

    [JsonProperty("endTimestamp")]
    public string EndTimestamp { get; set; }

    [JsonProperty("loadingAddress")]
    public LoadingAddress LoadingAddress { get; set; }

    [JsonProperty("sentNumber")]
    public string SentNumber { get; set; }

    [JsonProperty("sentStatus")]
    public string SentStatus { get; set; }

    [JsonProperty("startTimestamp")]
    public string StartTimestamp { get; set; }

    [JsonProperty("trailer")]
    public Trailer Trailer { get; set; }

    [JsonProperty("vehicle")]
    public VehicleSent Vehicle { get; set; }
}
