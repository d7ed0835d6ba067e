/*
 * One ride history entry: id, timestamp, the kind of item and extra data as text.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class RideHistoryDto
{
    public long Id { get; set; }

    public long Timestamp { get; set; }

    public HistoryItemType HistoryItemType { get; set; }

    public string AdditionalData { get; set; }
}
