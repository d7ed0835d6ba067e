using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using veldeRen.Domain.Converters.Json;
using veldeRen.Domain.Enums;

namespace veldeRen.Domain.Models.Events.LocationCollect.Base;

/// <summary>
/// Common base of every entry of an event stream: each carries its ServiceType's wire name under "type".
/// </summary>
[ExcludeFromCodeCoverage]
public abstract class EventStreamBase
{
    [JsonProperty("type")] [JsonConverter(typeof(ServiceTypeConverter))]
    public ServiceType Type { get; set; }
}
