/*
 * Compile-time settings shared across the application: backend timestamp formats with the position
 * of their last fractional-second digit, a device id length cap, biometric lockout limits and the
 * identity strings for scheduled jobs.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Constants;

[ExcludeFromCodeCoverage]
public static class ConfigurationConstants
{
    // Backend uses this for container date time format
    public const string BackendDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz";
    /// <summary>
    /// Index 25 is the sixth fractional digit: date at 0–9, T at 10, time at 11–18, the dot at 19,
    /// digits at 20–25.
    /// </summary>
    public const int BackendDateTimeLastDigitIndex = 25;

    public const string BackendAndroidDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffffzzz";
    /// <summary>
    /// Seven fractional digits end one position later, at index 26.
    /// </summary>
    public const int BackendAndroidDateTimeLastDigitIndex = 26;

    public const int BackendDeviceIdMaxLength = 50;

    // Biometrics authentication
    public const int AuthenticationMaxAttempts = 3;
    public const int AuthenticationLockMinutes = 3;

    // Job identity
    public const string StatusRefreshJobIdentity = "StatusRefreshJob";
    public const string TolledLocalizationDataSendJobIdentity = "TolledLocalizationDataSendJob";
    public const string SentLocalizationDataSendJobIdentity = "SentLocalizationDataSendJob";
    public const string TolledLocalizationEventCreateJobIdentity = "TolledLocalizationEventCreateJob";
    public const string SentLocalizationEventCreateJobIdentity = "SentLocalizationEventCreateJob";
    public const string RideMonitorJobIdentity = "RideMonitorJob";
}
