using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// The app came back to the foreground; ApplicationTerminationTime is in Unix milliseconds.
/// </summary>
[ExcludeFromCodeCoverage]
public class ApplicationResume : EventTypeBase
{
    public long ApplicationTerminationTime { get; set; }
}
