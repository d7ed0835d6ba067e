/*
 * Vehicle of a billing account: plate number, brand, model and an integer category.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class BillingAccountVehicleDto
{
    public string LicensePlateNumber { get; set; }

    public string Brand { get; set; }

    public string Model { get; set; }

    public int Category { get; set; }
}
