/*
 * Realm-stored record of one ride history event, holding a timestamp, the event kind as its
 * integer value and optional extra text.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Base;
using veldeRen.Domain.Enums;
using Realms;

namespace veldeRen.Domain.Entities;

[ExcludeFromCodeCoverage]
[MapTo("RideHistory")]
public partial class RideHistory : IEntity, IRealmObject
{
    public RideHistory(long timestamp, HistoryItemType historyItemType, string? additionalData)
    {
        Timestamp = timestamp;
        // The enum is kept as its int value, so readers must cast HistoryItemTypeId back to
        // HistoryItemType.
        HistoryItemTypeId = (int)historyItemType;
        AdditionalData = additionalData;
    }

    /// <summary>
    /// The constructor leaves Id at 0, so callers must assign a distinct key before storing.
    /// </summary>
    [PrimaryKey] [MapTo("id")] public partial long Id { get; set; }
    [MapTo("timestamp")] public partial long Timestamp { get; set; }
    [MapTo("type")] public partial int HistoryItemTypeId { get; set; }
    [MapTo("additionalData")] public partial string? AdditionalData { get; set; }
}
