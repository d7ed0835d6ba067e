using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// A journey or location event without a fix; TargetSystem holds RideTargetSystems flags.
/// </summary>
[ExcludeFromCodeCoverage]
public class LocationWithoutLocation : EventTypeBase
{
    public int TargetSystem { get; set; }

    public string DataId { get; set; }

    public string SerialNumber { get; set; }

    public string EventType { get; set; }

    public long? VehicleId { get; set; }

    public long? BillingAccountId { get; set; }
}
