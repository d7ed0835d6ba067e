using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// Event that carries only its fix time.
/// </summary>
[ExcludeFromCodeCoverage]
public class GpsLow : EventTypeBase
{
}
