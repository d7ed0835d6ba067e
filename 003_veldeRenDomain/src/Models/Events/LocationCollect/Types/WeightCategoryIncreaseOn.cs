using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// Weight category change of the given vehicle.
/// </summary>
[ExcludeFromCodeCoverage]
public class WeightCategoryIncreaseOn : EventTypeBase
{
    public long VehicleId { get; set; }

    public string LicensePlateNumber { get; set; }
}
