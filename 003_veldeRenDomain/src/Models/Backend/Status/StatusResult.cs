/*
 * Status snapshot of an application: its id, a timestamp, transit settings, activation flags,
 * event stream details, a minimum system version and several lists.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Status;

[ExcludeFromCodeCoverage]
public class StatusResult
{
    public string ApplicationId { get; set; }

    public long DateTimestamp { get; set; }

    public Transit Transit { get; set; }

    public bool SentActivated { get; set; }

    public bool CrmActivated { get; set; }

    public EventStream EventStream { get; set; }

    public string MinimumSystemVersion { get; set; }

    /// <summary>
    /// All three lists start empty, so callers can enumerate them without null checks when nothing
    /// fills them.
    /// </summary>
    public IList<Vehicle> Vehicles { get; init; } = new List<Vehicle>();

    public IList<string> MessageIds { get; init; } = new List<string>();

    /// <summary>
    /// Stored as ints; the unit is not defined here.
    /// </summary>
    public IList<int> PushObeTimeouts { get; init; } = new List<int>();
}
