using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Events.LocationCollect.Base;

/// <summary>
/// Common base of every entry of an event stream.
/// </summary>
[ExcludeFromCodeCoverage]
public abstract class EventStreamBase
{
}
