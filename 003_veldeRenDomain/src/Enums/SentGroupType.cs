namespace veldeRen.Domain.Enums;

/// <summary>
/// Sole member, value zero, so the default is VehicleLicensePlateNumber.
/// </summary>
public enum SentGroupType
{
    VehicleLicensePlateNumber,

    // No grouping: every SENT item.
    All
}
