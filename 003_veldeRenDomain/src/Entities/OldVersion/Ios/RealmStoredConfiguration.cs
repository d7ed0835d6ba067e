using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// Snapshot of configuration, stored in Realm, until customer accepts it.
/// Class name kept consistent with iOS / flutter app but is coming from SDK package.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
[MapTo("RealmStoredRideConfigurationV2")]
public class RealmStoredConfiguration : RealmObject
{
    /// <summary>
    /// The persisted names come from MapTo, so renaming them stops records written by the earlier
    /// apps from being read.
    /// </summary>
    [MapTo("types")] public int Types { get; set; }

    [MapTo("rawVehicleId")] public int? RawVehicleId { get; set; }

    [MapTo("weightCategoryExceeded")] public bool WeightCategoryExceeded { get; set; }

    /// <summary>
    /// Realm supplies this list and it has no setter, so change its items instead of replacing it.
    /// </summary>
    [MapTo("rawSENTListGroups")] public IList<RealmSentListGroup> RawSentListGroups { get; }

    [MapTo("sentListNotAvailableAtInitialConfig")]
    public bool SentListNotAvailableAtInitialConfig { get; set; }

    /// <summary>
    /// Realm needs a parameterless constructor to create stored instances.
    /// </summary>
    public RealmStoredConfiguration()
    {
    }
}
#pragma warning restore 1591
