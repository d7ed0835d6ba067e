/*
 * General ride data for history: account info, vehicle, monitoring data, ride type and category
 * increase. Here category increase is a string, while RideHistoryRideSentData holds it as a bool.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryRideData
{
    [JsonProperty("accountInfo")]
    public AccountInfo AccountInfo { get; set; }

    [JsonProperty("categoryIncrease")]
    public string CategoryIncrease { get; set; }

    [JsonProperty("monitoringData")]
    public MonitoringData MonitoringData { get; set; }

    [JsonProperty("rideType")]
    public string RideType { get; set; }

    [JsonProperty("vehicle")]
    public VehicleTolled Vehicle { get; set; }
}
