/*
 * One ride data record: id, timestamp, data and service type, a text payload, whether it has a
 * location, and its target system.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class RideDataDto
{
    public long Id { get; set; }

    public long Timestamp { get; set; }

    public RideDataType RideDataType { get; set; }

    public ServiceType ServiceType { get; set; }

    public string Payload { get; set; }

    public bool WithLocation { get; set; }

    public TargetSystemType TargetSystemType { get; set; }
}
