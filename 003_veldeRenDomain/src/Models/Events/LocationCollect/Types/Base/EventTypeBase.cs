using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

/// <summary>
/// An event with its fix time in microseconds since the Unix epoch.
/// </summary>
[ExcludeFromCodeCoverage]
public abstract class EventTypeBase : EventStreamBase
{
    public long FixTimeEpoch { get; set; }
}
