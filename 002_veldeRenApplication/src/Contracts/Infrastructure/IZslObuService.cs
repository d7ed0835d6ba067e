/*
 * Contract for vehicle monitoring: list the vehicles available for monitoring, start monitoring
 * with success, not-available and failure callbacks, and finish it normally or for airplane mode.
 * Both list and start accept an optional cancellation token.
 */
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IZslObuService
{
    bool MonitoringInProgress { get; }

    /// <summary>
    /// A settable delegate property, so assigning to it replaces any earlier handler.
    /// </summary>
    EventHandler MonitoringFinishedForAirplaneModeEvent { get; set; }

    Task<IList<Vehicle>> GetVehiclesAvailableForMonitoringAsync(CancellationToken cancellationToken = default);

    Task StartMonitoringAsync(EventHandler onSuccessHandler, EventHandler<VehicleAvailabilityStatus>? vehicleNotAvailableEventHandler = null,
        EventHandler activationFailedEventHandler = null, CancellationToken cancellationToken = default);

    void FinishMonitoring();

    Task FinishMonitoringForAirplaneModeAsync();
}
