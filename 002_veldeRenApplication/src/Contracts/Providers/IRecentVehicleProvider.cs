/*
 * Contract tracking the recent vehicle: set it from a status result or directly, read the current
 * one, and notify the user of changes. Two flags record which notices were already given.
 */
using veldeRen.Application.EventArgs;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.Contracts.Providers;

public interface IRecentVehicleProvider
{
    /// <summary>
    /// A nullable settable delegate property, so assigning to it replaces earlier handlers.
    /// </summary>
    EventHandler<RecentVehicleChangedEventArgs>? RecentVehicleChanged { get; set; }

    bool UserNotifiedRecentVehicleChanged { get; set; }

    bool UserNotifiedRecentVehicleIsNull { get; set; }

    Task SetRecentVehicleAsync(StatusResult statusResult);

    void SetRecentVehicle(Vehicle vehicle);

    Vehicle GetCurrentVehicle();

    Task TryNotifyUserOfRecentVehicleChangedAsync();
}
