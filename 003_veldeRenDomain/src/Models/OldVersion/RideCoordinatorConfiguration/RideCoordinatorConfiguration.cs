using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

/// <summary>
/// Ride configuration as the old Android app kept it in its settings (JSON; every scalar a string).
/// </summary>
[ExcludeFromCodeCoverage]
public class RideCoordinatorConfiguration
{
    public string DuringRide { get; set; }

    public string UniqueTimestamp { get; set; }

    public TolledConfiguration TolledConfiguration { get; set; }

    public SentConfiguration SentConfiguration { get; set; }
}
