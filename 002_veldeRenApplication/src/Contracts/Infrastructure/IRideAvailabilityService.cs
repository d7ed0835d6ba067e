/*
 * Declares an async check of whether a ride is available, given an ExecutionResult and a
 * RideConfiguration.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideAvailabilityService
{
    Task<bool> IsRideAvailableAsync(ExecutionResult taskExecutionResult, RideConfiguration rideConfiguration);
}
