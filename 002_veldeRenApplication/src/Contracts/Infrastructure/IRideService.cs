/*
 * Contract for the ride lifecycle: start, restore and finish a ride, start or finish a tolled part
 * inside a mixed ride, and end a ride for an integrity break. Most outcomes reach callers through
 * EventHandler callbacks passed into the call rather than through return values. The service also
 * exposes the ride timer, the monitor, the configuration type and the in-progress flags.
 */
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideService
{
    ITimerService RideTimer { get; }

    RideConfigurationType? RideConfigurationType { get; }

    bool TolledRideInProgress { get; set; }

    bool SentRideInProgress { get; set; }

    IRideMonitorService RideMonitorService { get; }

    /// <summary>
    /// A settable delegate property, so assigning to it replaces any handler set before.
    /// </summary>
    EventHandler<EnvironmentIntegrityBreakType> RideFinishedForSecurityReasonsEvent { get; set; }

    /// <summary>
    /// cannotRestoreEvent defaults to null, so callers may pass only the completion callback.
    /// </summary>
    Task RestoreRideAsync(EventHandler completed, EventHandler<EnvironmentIntegrityBreakType> cannotRestoreEvent = null);

    /// <summary>
    /// The vehicle-set-failed and configuration-failed handlers are optional. A null value means
    /// the caller gets no callback for that outcome.
    /// </summary>
    Task StartRideAsync(EventHandler rideConfigurationCompleted, EventHandler<VehicleAvailabilityStatus>? vehicleSetFailedEventHandler = null,
        EventHandler rideConfigurationFailed = null);

    /// <summary>
    /// Unlike the other start methods, this one takes Action callbacks for success and failure
    /// instead of EventHandlers.
    /// </summary>
    Task StartTolledInMixedRideAsync(Vehicle vehicle, Action onActivationSucceeded, Action onActivationFailed);

    Task FinishRideAsync();

    Task FinishTolledInMixedRideAsync();

    /// <summary>
    /// This call is synchronous. resetSendDataTimer defaults to false and the failure handler
    /// defaults to null.
    /// </summary>
    void ConfigureEventHub(StatusResult statusResult, bool resetSendDataTimer = false, EventHandler rideConfigurationFailed = null);

    Task SetWeightCategoryIncreasedAsync(bool weightCategoryIncreased);

    Task FinishRideForSecurityReasonAsync(EnvironmentIntegrityBreakType terminationReason);
}
