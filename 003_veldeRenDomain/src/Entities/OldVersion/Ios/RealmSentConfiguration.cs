/*
 * Embedded Realm configuration holding a boolean flag and a list of RealmSentListGroup entries,
 * each of which holds its own items.
 */
#nullable enable
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
[Realms.MapTo("RealmSENTConfiguration")]
public class RealmSentConfiguration : Realms.EmbeddedObject
{
    [Realms.MapTo("sentListNotAvailableAtInitialConfig")]
    public bool SentListNotAvailableAtInitialConfig { get; set; }

    /// <summary>
    /// Getter-only list, so groups are added to or removed from it rather than replacing it.
    /// </summary>
    [Realms.MapTo("rawSENTListGroups")]
    public IList<RealmSentListGroup> RawSentListGroups { get; } = null!;
}
