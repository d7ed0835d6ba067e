using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// Snapshot of trailer configuration, stored in Realm, until customer accepts it.
/// Class name kept consistent with iOS app but is coming from SDK package.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
public class RealmTrailerConfiguration : EmbeddedObject
{
    /// <summary>
    /// This is not nullable, so an unset value reads as false.
    /// </summary>
    [MapTo("weightCategoryExceeded")] public bool WeightCategoryExceeded { get; set; }

    /// <summary>
    /// This is nullable, so a missing choice (null) stays distinct from an explicit false.
    /// </summary>
    [MapTo("rawRideWithoutTrailer")] public bool? RawRideWithoutTrailer { get; set; }

    public RealmTrailerConfiguration()
    {
    }
}
#pragma warning restore 1591
