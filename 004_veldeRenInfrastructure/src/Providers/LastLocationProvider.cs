/*
 * Keeps the latest location in two in-memory slots, one for tolled use and one for sent use, plus
 * a copy persisted in settings. Setting a location fills all three at once. Consuming clears one
 * slot, and only when the given location carries the timestamp currently held there, so a newer
 * location set in between is kept. Clearing empties everything, including the persisted copy.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Providers;

public class LastLocationProvider : ILastLocationProvider
{
    private readonly ISettings _settings;

    private VeldeRenLocation? _lastKnownTolledLocation;
    private VeldeRenLocation? _lastKnownSentLocation;
    
    public LastLocationProvider(ISettings settings) => _settings = settings;

    public void Clear()
    {
        _settings.LastKnownLocation = null!;
        _lastKnownTolledLocation = null;
        _lastKnownSentLocation = null;
    }

    public VeldeRenLocation? GetLastSavedLocation() => _settings.LastKnownLocation;
    
    public VeldeRenLocation? GetLastKnownLocation(bool tolled) => tolled ? _lastKnownTolledLocation : _lastKnownSentLocation;

    public void SetLastKnownLocation(VeldeRenLocation location)
    {
        _settings.LastKnownLocation = location;
        _lastKnownTolledLocation = location;
        _lastKnownSentLocation = location;
    }

    public void ConsumeLastKnownLocation(bool tolled, VeldeRenLocation location)
    {
        // A null location clears the chosen slot unconditionally. A location with a different
        // timestamp leaves the slot untouched, e.g. consuming a 10:00 fix after a 10:05 fix was
        // set keeps the 10:05 one.
        if (tolled && (location is null || location.Timestamp == _lastKnownTolledLocation?.Timestamp))
        {
            _lastKnownTolledLocation = null;
        }
        else if (!tolled && (location is null || location.Timestamp == _lastKnownSentLocation?.Timestamp))
        {
            _lastKnownSentLocation = null;
        }
    }
}
