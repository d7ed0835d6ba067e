/*
 * Realm object whose two properties keep the stored field names lastUsedDraraNexId and sent
 * through MapTo.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Android;

[ExcludeFromCodeCoverage]
public class RideConfigRealmModel : RealmObject
{
    [MapTo("lastUsedDraraNexId")]
    public long LastUsedSpoeKasId { get; set; }

    [MapTo("sent")]
    public bool Sent { get; set; }
}
