/*
 * One error from a vehicle activation: its type, code, message and time as strings and a DateTime,
 * plus name/value pairs that add detail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.ActivateVehicle;

[ExcludeFromCodeCoverage]
public class ActivateVehicleError
{
    public string ErrorType { get; set; }

    public string ErrorCode { get; set; }

    public string ErrorMessage { get; set; }

    public DateTime ErrorTime { get; set; }

    /// <summary>
    /// Init-only with no default, so the list is null when no values are given.
    /// </summary>
    public IList<ActivateVehicleErrorValue> ErrorValues { get; init; }
}
