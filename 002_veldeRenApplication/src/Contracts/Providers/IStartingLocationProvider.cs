/*
 * Contract for the ride starting location: clear it, read it, and call SetStartingLocationIfEmpty
 * with latitude, longitude and a DateTimeOffset.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts.Providers;

public interface IStartingLocationProvider
{
    void ClearStartingLocation();

    StartingLocation GetStartingLocation();

    void SetStartingLocationIfEmpty(double latitude, double longitude, DateTimeOffset dateTimeOffset);
}
