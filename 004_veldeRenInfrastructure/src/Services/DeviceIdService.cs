/*
 * Supplies a device identifier. It prefers one already stored in settings and otherwise reads the
 * platform's unique id, trims it to the backend length limit and saves it so later calls reuse it.
 * One specific known identifier has its last ten characters shuffled before saving. That device
 * therefore gets a different value, which then stays fixed because it is stored.
 */
using veldeRen.Application.Constants;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;

namespace veldeRen.Infrastructure.Services;

public class DeviceIdService : IDeviceIdService
{
    private readonly IUniqueDeviceIdProvider _uniqueDeviceIdProvider;
    private readonly ISettings _settings;
    private readonly ILoggingService _loggingService;

    private static readonly Random Random = new();

    public DeviceIdService(
        IUniqueDeviceIdProvider uniqueDeviceIdProvider,
        ISettings settings,
        ILoggingService loggingService)
    {
        _uniqueDeviceIdProvider = uniqueDeviceIdProvider;
        _settings = settings;
        _loggingService = loggingService;
    }

    public string GetDeviceId()
    {
        var deviceIdFromSettings = _settings.DeviceId;
        // Stored values are trimmed again on each read, so one longer than the limit never reaches
        // the caller.
        if (!string.IsNullOrEmpty(deviceIdFromSettings))
        {
            return deviceIdFromSettings.TrimTo(ConfigurationConstants.BackendDeviceIdMaxLength);
        }

        var deviceId = _uniqueDeviceIdProvider.GetUniqueDeviceId().TrimTo(ConfigurationConstants.BackendDeviceIdMaxLength);

        if (IsDeviceIdKnownDuplicate(deviceId))
        {
            deviceId = ShuffleLast10Characters(deviceId);
        }

        // Persisting here makes a shuffled result permanent; without it each call would produce a
        // new random id for the duplicate device.
        _settings.DeviceId = deviceId;

        return deviceId;
    }

    private bool IsDeviceIdKnownDuplicate(string deviceId)
        => deviceId == "android_057143396268ab40794e11d361fffc08cabe1e62"; // Known duplicate

    private string ShuffleLast10Characters(string deviceId)
    {
        if (deviceId == null) return null;

        // A string shorter than ten characters makes the range slices throw; the catch logs this
        // and returns the id unchanged.
        try
        {
            var fixedPart = deviceId[..^10];
            var shuffledPart = deviceId[^10..].ToCharArray();

            // Shuffle the last 10 characters using Fisher-Yates method
            for (var i = shuffledPart.Length - 1; i > 0; i--)
            {
                var j = Random.Next(i + 1);
                (shuffledPart[i], shuffledPart[j]) = (shuffledPart[j], shuffledPart[i]);
            }

            return fixedPart + new string(shuffledPart);
        }
        catch (Exception e)
        {
            _loggingService.LogError(e, "Error shuffling last 10 characters");
            return deviceId;
        }
    }
}
