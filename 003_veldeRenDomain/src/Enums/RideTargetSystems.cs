namespace veldeRen.Domain.Enums;

/// <summary>
/// Bit flags: Tolled | Sent is 3, and zero means no target system.
/// </summary>
[Flags]
public enum RideTargetSystems
{
    Tolled = 0b_0000_0000_0000_0000_0000_0000_0000_0001,

    Sent = 0b_0000_0000_0000_0000_0000_0000_0000_0010,

    TolledLight = 0b_0000_0000_0000_0000_0000_0000_0000_0100,
    /// <summary>Light mode: tolled and light at once.</summary>
    Both = Tolled | TolledLight
}
