/*
 * Contract for stored locations: clear them, read the last saved one, set the last known one, and
 * read or consume the last known one with a tolled flag.
 */
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts.Providers;

public interface ILastLocationProvider
{
    void Clear();

    VeldeRenLocation GetLastSavedLocation();

    VeldeRenLocation GetLastKnownLocation(bool tolled);

    void SetLastKnownLocation(VeldeRenLocation location);

    void ConsumeLastKnownLocation(bool tolled, VeldeRenLocation location);
}
