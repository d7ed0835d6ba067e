namespace veldeRen.Domain.Enums;

/// <summary>
/// NonActive is zero, so an unset status reads as NonActive.
/// </summary>
public enum SentStatus
{
    NonActive,

    Active,

    // In the ride's configuration but not active: can be activated during the ride.
    Available = NonActive
}
