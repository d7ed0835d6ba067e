/*
 * A mutable event payload with the vehicle and two flags, one for whether the recent vehicle was
 * updated and one for whether it changed, filled in through setters.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.EventArgs;

[ExcludeFromCodeCoverage]
public class RecentVehicleChangedEventArgs : System.EventArgs
{
    public Vehicle Vehicle { get; set; }
    public bool IsRecentVehicleUpdated { get; set; }
    public bool IsRecentVehicleChanged { get; set; }
}
