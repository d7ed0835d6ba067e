using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Backend.Accounts;

namespace veldeRen.Domain.Models.Backend.Status;

/// <summary>
/// Vehicle as listed in the application status, with its billing account and tracking units.
/// </summary>
[ExcludeFromCodeCoverage]
public class Vehicle
{
    public long Id { get; set; }

    public string LicensePlateNumber { get; set; }

    public string Brand { get; set; }

    public string Model { get; set; }

    public string EmissionClass { get; set; }

    public int Category { get; set; }

    public bool CategoryCanBeIncreased { get; set; }

    /// <summary>
    /// When true, the unit rather than the phone is the primary position source.
    /// </summary>
    public bool ZslIsPrimaryGeolocator { get; set; }

    public VehicleBillingAccount BillingAccount { get; set; }

    public Geolocator Geolocator { get; set; }

    /// <summary>
    /// Has no default, so it is null when the response leaves it out.
    /// </summary>
    public IList<string> ZslBusinessIdList { get; init; }

    /// <summary>
    /// Flag informing if you want to increase toll category
    /// </summary>
    public bool TollCategoryIncreaseFlag { get; set; }

    /// <summary>
    /// Flag informing if toll category verification should be executed for this vehicle
    /// </summary>
    public bool CategoryPlateVerification { get; set; }

    /// <summary>
    /// Flag informing if low top up should execute in this vehicle
    /// </summary>
    public bool LowTopUpFlag { get; set; } = true;

    /// <summary>
    /// WeightCategory is a separate value from Category.
    /// </summary>
    public int WeightCategory { get; set; }

    /// <summary>
    /// Null when no CO2 emission class is given.
    /// </summary>
    public int? Co2EmissionClass { get; set; }
}
