/*
 * Kinds of environment integrity break, valued 0 to 7; DuplicateDetected is 0, so a default value
 * reads as a detected duplicate.
 */
namespace veldeRen.Domain.Enums;

public enum EnvironmentIntegrityBreakType
{
    DuplicateDetected = 0,
    FakeLocationDetected = 1,
    GpsDisabled = 2,
    InvalidTimeDetected = 3,
    ConfiguredVehicleDeleted = 4,
    AirplaneModeEnabled = 5,
    BackgroundFetchDisabled = 6,

    // Names the app's code uses for the breaks above (same values).
    AirplaneMode = AirplaneModeEnabled,
    /// <summary>
    /// Aliases share their target's value, so ToString on such a value may return either name;
    /// compare values, not names.
    /// </summary>
    AirplaneModeIsOn = AirplaneModeEnabled,
    AirplaneModeOn = AirplaneModeEnabled,
    FakeLocation = FakeLocationDetected,
    MockedLocationApp = FakeLocationDetected,
    LocationProviderTurned = GpsDisabled,
    LocationAccessHasBeenRevoked = GpsDisabled,
    ApplicationDuplicated = DuplicateDetected,
    AppIntegrityInvalidated = DuplicateDetected,
    DateForbidden = InvalidTimeDetected,
    DatetimeTimezoneChanged = InvalidTimeDetected,
    VehicleRemoved = ConfiguredVehicleDeleted,
    ApplicationRemovedFromBackgroundActivities = BackgroundFetchDisabled,

    // A break of its own.
    DuplicateEventDetected = 7
}
