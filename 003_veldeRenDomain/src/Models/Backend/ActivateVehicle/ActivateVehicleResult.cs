/*
 * Result of a vehicle activation: operation and reporting system strings, a list of errors that
 * can be null, and a timeout flag.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.ActivateVehicle;

[ExcludeFromCodeCoverage]
public class ActivateVehicleResult
{
    public string Operation { get; set; }

    public string ReportingSystem { get; set; }

    public IList<ActivateVehicleError> Errors { get; init; }

    public bool Timeout { get; set; }
}
