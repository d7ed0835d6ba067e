namespace veldeRen.Domain.Enums;

/// <summary>
/// Available is zero, so an unset status reads as Available.
/// </summary>
public enum VehicleAvailabilityStatus
{
    Available,

    RecentVehicleChangedToNull,

    VehicleChanged,
    /// <summary>No status with a vehicle list could be had.</summary>
    NotAvailable
}
