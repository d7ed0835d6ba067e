/*
 * Decides whether a ride may continue after a backend task. Only a failure caused by
 * RequestRejectedDueToDateException ends the ride, by clearing DuringRide and storing the
 * configuration, which also raises its change event; every other result returns true.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Exceptions;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Infrastructure.Services;

public class RideAvailabilityService : IRideAvailabilityService
{
  private readonly IRideConfigurationService _rideConfigurationService;

  public RideAvailabilityService(IRideConfigurationService rideConfigurationService)
  {
    _rideConfigurationService = rideConfigurationService;
  }

  public async Task<bool> IsRideAvailableAsync([NotNull] ExecutionResult taskExecutionResult,
                                               [NotNull] RideConfiguration rideConfiguration)
  {
    // The type is compared for equality, so subclasses do not match, and a failure with no
    // exception returns true.
    if(taskExecutionResult.IsSuccess == false &&
       taskExecutionResult.Exception?.GetType() == typeof(RequestRejectedDueToDateException))
    {
      rideConfiguration.DuringRide = false;
      _rideConfigurationService.SetRideConfiguration(rideConfiguration);

      return false;
    }

    return true;
  }
}
