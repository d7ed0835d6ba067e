namespace veldeRen.Domain.Enums;

/// <summary>
/// Halfway is zero and the default; Timeout is 1.
/// </summary>
public enum TimerMilestone
{
    Halfway,
    Timeout,

    // Name the payment screen waits for: the halfway warning (same value).
    WarningTime = Halfway
}
