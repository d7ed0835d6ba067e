/*
 * Contract for the current ride configuration and its mode flags. Consumers read or replace the
 * configuration and can react to changes.
 */
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideConfigurationService
{
    bool LightMode { get; set; }

    bool TargetIsSent { get; set; }

    bool IsTolled { get; set; }

    bool IsSent { get; set; }

    RideConfiguration GetRideConfiguration();

    void SetRideConfiguration(RideConfiguration rideConfiguration);

    /// <summary>
    /// A settable delegate property, not an event, so assigning to it replaces any handler set
    /// before.
    /// </summary>
    EventHandler<RideConfiguration> RideConfigurationChanged { get; set; }
}
