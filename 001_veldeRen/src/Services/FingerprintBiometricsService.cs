/*
 * Wraps the cross-platform fingerprint plugin to authenticate the user and to say whether
 * biometrics exist or are set up. Each call passes false for the plugin's availability flag. The
 * two availability methods map the plugin's availability enum to yes/no answers.
 */
using veldeRen.Application.Contracts;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class FingerprintBiometricsService : IBiometricsService
{
    public async Task<bool> AuthenticateAsync()
    {
        if (await CrossFingerprint.Current.IsAvailableAsync(false) == false)
        {
            return false;
        }

        // Android disallows alternative authentication and other platforms allow it. Only the
        // plugin's Authenticated flag is returned, so a failed or cancelled prompt gives false.
        return (await CrossFingerprint.Current.AuthenticateAsync(
            new AuthenticationRequestConfiguration(Resources.Localization.Localization.BiometricsAuthenticationTitle, Resources.Localization.Localization.BiometricsAuthenticationDescription)
            {
                AllowAlternativeAuthentication = DeviceInfo.Platform != DevicePlatform.Android,
            })).Authenticated;
    }

    public async Task<bool> BiometricsAvailableAsync()
    {
        var availability = await GetBiometricsFingerprintAvailabilityAsync();
        // NoFingerprint and NoFallback count as available here.
        // BiometricsBlockedOrNotConfiguredAsync returns true for exactly those two states, so the
        // two methods together separate ready, present-but-unusable and absent.
        return availability is FingerprintAvailability.Available
            or FingerprintAvailability.NoFingerprint
            or FingerprintAvailability.NoFallback;
    }

    public async Task<bool> BiometricsBlockedOrNotConfiguredAsync()
    {
        var availability = await GetBiometricsFingerprintAvailabilityAsync();
        return availability is FingerprintAvailability.NoFingerprint
            or FingerprintAvailability.NoFallback;
    }

    private async Task<FingerprintAvailability> GetBiometricsFingerprintAvailabilityAsync()
    {
        return await CrossFingerprint.Current.GetAvailabilityAsync(false);
    }
}
