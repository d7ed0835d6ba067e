/*
 * Shows popups for the recent vehicle becoming null or changing to another vehicle; each returns a
 * bool.
 */
namespace veldeRen.Application.Contracts;

public interface IRecentVehiclePopupsService
{
    Task<bool> ShowRecentVehicleChangedToNullAsync();
    Task<bool> ShowRecentVehicleChangedToOtherVehicleAsync();
}
