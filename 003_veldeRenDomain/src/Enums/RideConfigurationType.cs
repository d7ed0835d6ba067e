namespace veldeRen.Domain.Enums;

/// <summary>
/// Mixed is its own value, not a combination of flags; Tolled is the default.
/// </summary>
public enum RideConfigurationType
{
    Tolled,
    Sent,
    Mixed,
    /// <summary>Names RideHistoryService classifies a ride's history events under (same values).</summary>
    Basic = Tolled,
    NearbyDetectedOnly = Sent,
    TransferredOnSameRideId = Mixed
}
