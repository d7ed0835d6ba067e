using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// Snapshot of tolled configuration, stored in Realm, until customer accepts it.
/// Class name kept consistent with iOS / flutter app but is coming from SDK package.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
public class RealmStoredTolledConfiguration : EmbeddedObject
{
    /// <summary>
    /// Null means no vehicle id was stored, which is distinct from 0.
    /// </summary>
    [MapTo("rawVehicleId")] public int? RawVehicleId { get; set; }

    /// <summary>
    /// An embedded object exists only inside its parent record and is deleted with it.
    /// </summary>
    public RealmStoredTolledConfiguration()
    {
    }
}
#pragma warning restore 1591
