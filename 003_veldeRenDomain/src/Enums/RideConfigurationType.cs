namespace veldeRen.Domain.Enums;

/// <summary>
/// Mixed is its own value, not a combination of flags; Tolled is the default.
/// </summary>
public enum RideConfigurationType
{
    Tolled,
    Sent,
    Mixed,
    /// <summary>Ride-history classification of a group of history events.</summary>
    Basic,
    NearbyDetectedOnly,
    TransferredOnSameRideId
}
