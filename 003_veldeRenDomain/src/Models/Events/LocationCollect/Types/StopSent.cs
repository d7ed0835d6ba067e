using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// SENT event; coordinates are 0 when no fix was known.
/// </summary>
[ExcludeFromCodeCoverage]
public class StopSent : EventTypeBase
{
    public string SentNumber { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }
}
