/*
 * A single name/value pair of strings that adds detail to an activation error.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.ActivateVehicle;

[ExcludeFromCodeCoverage]
public class ActivateVehicleErrorValue
{
    public string Name { get; set; }

    public string Value { get; set; }
}
