/*
 * Contract exposing the current location, an async request for a fresh one, and a GPS availability
 * check. requestIfNotAvailable defaults to true.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts.Providers;

public interface IGpsProvider
{
    VeldeRenLocation VeldeRenLocation { get; }

    Task<VeldeRenLocation> RequestCurrentLocationAsync();

    Task<bool> CheckIfGpsIsAvailable(bool requestIfNotAvailable = true);
}
