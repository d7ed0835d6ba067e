/*
 * A vehicle linked to a billing account: its plate number, brand, model and a category stored as
 * an int.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Accounts;

[ExcludeFromCodeCoverage]
public class BillingAccountVehicle
{
    public string LicensePlateNumber { get; set; }

    public string Brand { get; set; }

    public string Model { get; set; }

    public int Category { get; set; }
}
