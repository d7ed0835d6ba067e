/*
 * Top-level Realm object for a ride, keyed by a required string id, with integer type and status
 * codes, a start time and location, and an optional end time.
 */
#nullable enable
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
public class RealmRide : Realms.RealmObject
{
    /// <summary>
    /// As primary key and Required, each stored ride needs a unique, non-null id.
    /// </summary>
    [Realms.PrimaryKey]
    [Realms.Required]
    [Realms.MapTo("id")]
    public string Id { get; set; } = null!;

    [Realms.MapTo("types")]
    public int Types { get; set; }

    [Realms.MapTo("status")]
    public int Status { get; set; }

    [Realms.MapTo("startedAt")]
    public DateTimeOffset StartedAt { get; set; }

    [Realms.MapTo("startLocation")]
    public RealmLocationCoordinate StartLocation { get; set; } = null!;

    /// <summary>
    /// Nullable, so a ride can be stored without an end time.
    /// </summary>
    [Realms.MapTo("endedAt")]
    public DateTimeOffset? EndedAt { get; set; }
}
