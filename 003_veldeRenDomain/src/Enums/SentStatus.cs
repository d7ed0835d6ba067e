namespace veldeRen.Domain.Enums;

/// <summary>
/// NonActive is zero, so an unset status reads as NonActive.
/// </summary>
public enum SentStatus
{
    NonActive,

    Active,

    // Can be chosen for a ride.
    Available
}
