/*
 * Last known position of a ZSL device: its id, longitude, latitude and the time of the fix.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Transit;

[ExcludeFromCodeCoverage]
public class ZslLastPosition
{
    public string ZslBussinessId { get; set; }

    public double Longitude { get; set; }

    public double Latitude { get; set; }

    public DateTimeOffset DateTimestamp { get; set; }
}
