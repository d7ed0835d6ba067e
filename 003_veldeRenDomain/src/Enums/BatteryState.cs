namespace veldeRen.Domain.Enums;

/// <summary>
/// Explicit values 100, 50 and 20; zero, the default, matches no member.
/// </summary>
public enum BatteryState
{
    Ok = 100,
    Medium = 50,
    Low = 20
}
