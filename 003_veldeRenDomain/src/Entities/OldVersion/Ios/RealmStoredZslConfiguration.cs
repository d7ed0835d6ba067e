using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// Snapshot of ZSL configuration, stored in Realm, until customer accepts it.
/// Class name kept consistent with iOS / flutter app but is coming from SDK package.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
[MapTo("RealmStoredZSLConfiguration")]
public class RealmStoredZslConfiguration : RealmObject
{
    /// <summary>
    /// The MapTo names match the earlier apps' stored schema, so changing them orphans existing
    /// data.
    /// </summary>
    [MapTo("activeTrackingZslBusinessId")]
    public string ActiveTrackingZslBusinessId { get; set; }

    [MapTo("rawVehicleId")] public int? RawVehicleId { get; set; }

    /// <summary>
    /// Null means no value was stored, which is distinct from false.
    /// </summary>
    [MapTo("rawWeightCategoryExceeded")] public bool? RawWeightCategoryExceeded { get; set; }

    /// <summary>
    /// This list is managed by Realm and has no setter, so edit its contents.
    /// </summary>
    [MapTo("rawAvailableVehicles")] public IList<RealmVehicle> RawAvailableVehicles { get; }

    public RealmStoredZslConfiguration()
    {
    }
}
#pragma warning restore 1591
