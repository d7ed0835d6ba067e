namespace veldeRen.Domain.Enums;

/// <summary>
/// Explicit values 100, 50 and 20; zero, the default, matches no member.
/// </summary>
public enum BatteryState
{
    Ok = 100,
    Medium = 50,
    Low = 20,
    /// <summary>Below 20 %; not zero, so the default still matches no member.</summary>
    Critical = 10,

    // Names the floating window uses for the levels the ride monitor sets (same values).
    PhoneMaximumLevel = Medium,
    BatteryControlLevel = Low,
    BatteryMinimalLevel = Critical
}
