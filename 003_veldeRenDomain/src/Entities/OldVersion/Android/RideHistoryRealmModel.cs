/*
 * Realm object for one history row, with each property mapped to a lower-camel stored field name.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Android;

[ExcludeFromCodeCoverage]
public class RideHistoryRealmModel : RealmObject
{
    [MapTo("id")]
    public int Id { get; set; }

    [MapTo("timestamp")]
    public long Timestamp { get; set; }

    [MapTo("type")]
    public int Type { get; set; }

    [MapTo("frameType")]
    public int FrameType { get; set; }

    /// <summary>
    /// Required makes the stored string column non-nullable, even though the C# type allows null.
    /// </summary>
    [Required]
    [MapTo("additionalData")]
    public string? AdditionalData { get; set; }
}
