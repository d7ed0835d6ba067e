/*
 * Keeps one starting location as serialized text in settings. It is written only when none is
 * stored, read back as null when the text is empty, and cleared by writing an empty string.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Providers;

public class StartingLocationProvider : IStartingLocationProvider
{
    private readonly ISettings _settings;
    private readonly ISerializationProvider _serializationProvider;

    public StartingLocationProvider(ISettings settings, ISerializationProvider serializationProvider)
    {
        _settings = settings;
        _serializationProvider = serializationProvider;
    }

    public void ClearStartingLocation()
    {
        // The setting is written only when it holds something, so clearing an empty value makes no
        // write.
        if (!string.IsNullOrEmpty(_settings.StartingLocation))
        {
            _settings.StartingLocation = string.Empty;
        }
    }

    public StartingLocation GetStartingLocation()
    {
        string locationSerialized = _settings.StartingLocation;
        return string.IsNullOrEmpty(locationSerialized) ? null : _serializationProvider.Deserialize<StartingLocation>(locationSerialized);
    }

    public void SetStartingLocationIfEmpty(double latitude, double longitude, DateTimeOffset dateTimeOffset)
    {
        if (!string.IsNullOrEmpty(_settings.StartingLocation))
        {
            return;
        }

        // Time is stored as milliseconds since the Unix epoch, so one second after the epoch
        // becomes 1000.
        _settings.StartingLocation = _serializationProvider.Serialize(new StartingLocation
        {
            Latitude = latitude,
            Longitude = longitude,
            Time = dateTimeOffset.ToUnixTimeMilliseconds()
        });
    }
}
