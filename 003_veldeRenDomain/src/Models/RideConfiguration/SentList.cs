/*
 * Named group of SENT items; the items list is set only at initialization and stays null if the
 * JSON omits it.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class SentList
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("items")]
    public IList<SentItem> Items { get; init; }
}
