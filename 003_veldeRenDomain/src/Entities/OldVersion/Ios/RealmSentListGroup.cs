/*
 * Embedded Realm object naming a group and holding its items; RealmSentConfiguration keeps these
 * groups in a list.
 */
#nullable enable
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
[Realms.MapTo("RealmSENTListGroup")]
public class RealmSentListGroup : Realms.EmbeddedObject
{
    /// <summary>
    /// Required, so a group cannot be stored without a name.
    /// </summary>
    [Realms.Required]
    [Realms.MapTo("name")]
    public string Name { get; set; } = null!;

    [Realms.MapTo("rawItems")]
    public IList<RealmSentListItem> RawItems { get; } = null!;
}
