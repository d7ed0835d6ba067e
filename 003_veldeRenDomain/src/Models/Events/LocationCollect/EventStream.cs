using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect;

/// <summary>
/// One batch sent to the event hub: the send time and the queued events of one target system.
/// </summary>
[ExcludeFromCodeCoverage]
public class EventStream
{
    public string SentDate { get; set; }

    public List<EventStreamBase> Events { get; set; }
}
