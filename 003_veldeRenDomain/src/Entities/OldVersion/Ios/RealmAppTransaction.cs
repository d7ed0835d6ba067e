#nullable enable
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// State of a named operation of the old iOS app, e.g. "registering" (State 2 once finished).
/// </summary>
[ExcludeFromCodeCoverage]
public class RealmAppTransaction : Realms.RealmObject
{
    [Realms.PrimaryKey]
    [Realms.Required]
    [Realms.MapTo("id")]
    public string Id { get; set; } = null!;

    [Realms.MapTo("state")]
    public int State { get; set; }
}
