/*
 * SENT ride data for history: a bool category increase, monitoring data, ride type and the
 * selected SENT entries, whose list is assigned only at initialization.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryRideSentData
{
    [JsonProperty("categoryIncrease")]
    public bool CategoryIncrease { get; set; }

    [JsonProperty("monitoringData")]
    public MonitoringData MonitoringData { get; set; }

    [JsonProperty("rideType")]
    public string RideType { get; set; }

    [JsonProperty("selectedSentList")]
    public IList<SelectedSentList> SelectedSentList { get; init; }
}
