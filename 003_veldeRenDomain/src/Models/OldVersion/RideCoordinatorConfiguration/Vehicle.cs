/*
 * A vehicle in the old configuration. Every scalar, the flags included, is a string that a reader
 * must parse; ZslBusinessIdList holds ZSL business ids, and the vehicle carries its billing
 * account and geolocator.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class Vehicle
{
    public string Id { get; set; }

    public string LicensePlateNumber { get; set; }

    public string Brand { get; set; }

    public string Model { get; set; }

    public string Category { get; set; }

    public string EmissionClass { get; set; }

    public string CategoryCanBeIncreased { get; set; }

    public string LowTopUpFlag { get; set; }

    public string TollCategoryIncreaseFlag { get; set; }

    public IList<string> ZslBusinessIdList { get; set; }

    public string ZslIsPrimaryGeolocator { get; set; }

    public BillingAccount BillingAccount { get; set; }

    public Geolocator Geolocator { get; set; }
}
