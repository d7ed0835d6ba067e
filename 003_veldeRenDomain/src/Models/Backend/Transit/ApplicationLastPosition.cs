/*
 * Last known position of an application: its id, longitude, latitude and the time of the fix.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Transit;

[ExcludeFromCodeCoverage]
public class ApplicationLastPosition
{
    public string ApplicationId { get; set; }

    public double Longitude { get; set; }

    public double Latitude { get; set; }

    public DateTimeOffset DateTimestamp { get; set; }
}
