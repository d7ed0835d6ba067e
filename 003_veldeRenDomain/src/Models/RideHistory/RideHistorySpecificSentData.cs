/*
 * History data for a single SENT entry: number, addresses, monitoring data, and start and end
 * timestamps. The timestamps are strings here, while ride configuration's SentItem uses longs, so
 * conversion needs parsing.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistorySpecificSentData
{
    [JsonProperty("deliveryAddress")]
    public DeliveryAddress DeliveryAddress { get; set; }

    [JsonProperty("endTimestamp")]
    public string EndTimestamp { get; set; }

    [JsonProperty("loadingAddress")]
    public LoadingAddress LoadingAddress { get; set; }

    [JsonProperty("monitoringData")]
    public MonitoringData MonitoringData { get; set; }

    [JsonProperty("sentNumber")]
    public string SentNumber { get; set; }

    [JsonProperty("startTimestamp")]
    public string StartTimestamp { get; set; }
}
