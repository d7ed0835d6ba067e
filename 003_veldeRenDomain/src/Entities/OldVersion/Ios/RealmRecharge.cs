/*
 * Embedded Realm object with a minimum and maximum amount and a list of hint values, stored only
 * inside a parent object.
 */
#nullable enable
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
public class RealmRecharge : Realms.EmbeddedObject
{
    [Realms.MapTo("minAmount")]
    public double MinAmount { get; set; }

    [Realms.MapTo("maxAmount")]
    public double MaxAmount { get; set; }

    /// <summary>
    /// Getter-only list, so callers change its contents rather than assign a new list.
    /// </summary>
    [Realms.MapTo("rawHints")]
    public IList<double> RawHints { get; } = null!;
}
