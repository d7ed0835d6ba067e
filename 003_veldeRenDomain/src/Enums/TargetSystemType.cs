namespace veldeRen.Domain.Enums;

/// <summary>
/// Same bit values as RideTargetSystems.Tolled and Sent, but not marked as flags.
/// </summary>
public enum TargetSystemType
{
    TargetSystemTolledOrLight = 0b_0000_0000_0000_0000_0000_0000_0000_0001,
    TargetSystemSent = 0b_0000_0000_0000_0000_0000_0000_0000_0010,

    // Names the app's screens use: the toll system and the public (SENT) system (same values).
    Velderen = TargetSystemTolledOrLight,
    PublicTransport = TargetSystemSent
}
