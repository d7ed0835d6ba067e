/*
 * One entry in a ride history list; text fields default to empty strings rather than null, and the
 * body starts visible.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryEvent
{
    public DateTimeOffset Date { get; set; }

    public string IconSource { get; set; } = string.Empty;

    public string Header { get; set; } = string.Empty;

    public string Body { get; set; } = string.Empty;

    public bool IsBodyVisible { get; set; } = true;
}
