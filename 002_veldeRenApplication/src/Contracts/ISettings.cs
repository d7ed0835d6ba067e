/*
 * Declares the app's persisted settings as read-write properties. They cover identity and API
 * keys, ride and vehicle state, and PIN and password data with error counters, lock times and
 * salts. They also cover language and theme, event hub parameters, timestamps, and values that
 * match the remote settings. Several values, such as Status and RecentVehicle, are typed as plain
 * strings.
 */
using System;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts;

public interface ISettings
{
    string BusinessNumber { get; set; }

    string RealmKey { get; set; }

    string ApiKeys { get; set; }

    string Status { get; set; }

    string RideStartTimestamp { get; set; }

    string RecentVehicle { get; set; }

    string DeviceId { get; set; }

    string RideCoordinatorConfiguration { get; set; }

    string Pin { get; set; }

    string Password { get; set; }

    string StartingLocation { get; set; }

    string AcceptedRegulationsFilename { get; set; }

    bool IsBiometricAuthOn { get; set; }

    bool SkipDriverWarning { get; set; }

    bool SelectedLanguageWeakSave { get; set; }

    bool Launched { get; set; }

    /// <summary>
    /// Tolled and SENT rides each have their own long data id.
    /// </summary>
    long TolledDataId { get; set; }

    long SentDataId { get; set; }

    string ApiPrivateKey { get; set; }

    string ApiPublicKey { get; set; }
    
    bool IsFirstRun { get; set; }

    string SelectedLanguage { get; set; }

    bool RegulationsAccepted { get; set; }

    string DeviceLanguageCode { get; set; }

    /// <summary>
    /// The PIN and the password each have their own error counter and nullable lock time, so the
    /// two are tracked separately.
    /// </summary>
    int PinAuthenticationErrorsCounter { get; set; }

    DateTime? PinAuthenticationLockDateTime { get; set; }

    int PasswordAuthenticationErrorsCounter { get; set; }

    DateTime? PasswordAuthenticationLockDateTime { get; set; }

    /// <summary>
    /// The PIN and the password each have their own salt, stored as a string.
    /// </summary>
    string PinSalt { get; set; }

    string PasswordSalt { get; set; }

    ThemeOption SelectedThemeOption { get; set; }

    /// <summary>
    /// Tolled and SENT event hub data have separate sampling rates.
    /// </summary>
    int EventHubTolledSamplingRate { get; set; }

    int EventHubSentSamplingRate { get; set; }

    string EventHubAddress { get; set; }

    string EventHubAuthorizationHeader { get; set; }

    DateTime? LastLocationSetDateTime { get; set; }

    DateTime? LocationDataSendFailedDateTime { get; set; }

    string SelectedEnvironmentSettings { get; set; }

    int? AcceptedVersion { get; set; }

    DateTime? LastRideTimerTickDateTime { get; set; }

    /// <summary>
    /// This is the only property typed as a VeldeRenLocation rather than a primitive, string or
    /// enum.
    /// </summary>
    VeldeRenLocation LastKnownLocation { get; set; }

    bool SkipChargerRecommendation { get; set; }

    /// <summary>
    /// EventHubPackageSize, ShowCo2, DaysSinceTolledEventOutdated and RemoveOutdatedEvents have the
    /// same names and types as IRemoteSettingsService's read-only values.
    /// </summary>
    int EventHubPackageSize { get; set; }

    bool ShowCo2 { get; set; }
    
    bool RecentTravelingWithTrailer { get; set; }

    int DaysSinceTolledEventOutdated { get; set; }

    bool RemoveOutdatedEvents { get; set; }
}
