/*
 * Wraps the untyped JSON object under the "data" key as a JObject.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class AvailableSentList
{
    [JsonProperty("data")]
    public Newtonsoft.Json.Linq.JObject Data { get; init; }
}
