/*
 * Monitoring details holding only the byApp value, kept as a string.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class MonitoringData
{
    [JsonProperty("byApp")]
    public string ByApp { get; set; }
}
