/*
 * Holds the SENT lists read from the "SentList" key, assigned once at initialization.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class SENTConfig
{
    [JsonProperty("SentList")]
    public IList<SentList> SentList { get; init; }
}
