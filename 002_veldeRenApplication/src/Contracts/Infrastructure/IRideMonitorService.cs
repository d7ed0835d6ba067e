/*
 * Contract for watching an active ride: start, stop and reset monitoring, run the location
 * collection and send checks, and expose the collection, battery and send states.
 */
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideMonitorService
{
    void StartMonitoringRide();

    void StopMonitoringRide();

    void Reset();

    /// <summary>
    /// The ride service is passed on each call, while IRideService exposes this monitor through its
    /// RideMonitorService property.
    /// </summary>
    Task CheckMonitoringLocationGetAsync(IRideService rideService);

    Task CheckMonitoringLocationSendAsync();

    void UpdateLastRideTimerTickDateTime();

    LocalizationCollectionState LocalizationCollectionState { get; }

    BatteryState BatteryState { get; }

    LocalizationDataSendState LocalizationDataSendState { get; }
}
