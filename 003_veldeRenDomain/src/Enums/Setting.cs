/*
 * Keys of stored app settings. SettingName gives a member's stored key name and IosSettingName a
 * separate iOS key name, and Accessibility marks three members BeforeStartupWhenUnlocked. Values
 * are fixed per member and have gaps. Only RealmKey (6) and ApiKeys (7) take implicit values,
 * counted on from BusinessNumber's 5.
 */
using veldeRen.Domain.Attributes;

namespace veldeRen.Domain.Enums;

public enum Setting
{
    /// <summary>
    /// None is 0, the default value, and carries no name attribute.
    /// </summary>
    None = 0,

    [SettingName("BUSINESS_NUMBER")]
    [IosSettingName("applicationId")]
    BusinessNumber = 5,

    [SettingName("REALM_KEY")]
    [IosSettingName("realmPassword")]
    RealmKey,

    /// <summary>
    /// ApiKeys gets 7 from its place after RealmKey; a member added here without a number would get
    /// 8, and moving either member changes its value.
    /// </summary>
    [SettingName("API_KEYS")]
    ApiKeys,

    /// <summary>
    /// Status jumps to 12, and from here on every member has an explicit number.
    /// </summary>
    [SettingName("STATUS")]
    Status = 12,

    [SettingName("RIDE_START_TIMESTAMP")]
    RideStartTimestamp = 14,

    [SettingName("RECENT_VEHICLES")]
    [IosSettingName("recentlyUsedVehicles")]
    RecentVehicle = 16,

    [SettingName("DEVICE_ID")]
    [IosSettingName("deviceIdentifier")]
    DeviceId = 18,

    [SettingName("RIDE_COORDINATOR_CONFIGURATION")]
    RideCoordinatorConfiguration = 22,

    [SettingName("PIN")]
    [IosSettingName("appPIN")]
    Pin = 27,

    [SettingName("PASSWORD")]
    [IosSettingName("appPassword")]
    Password = 28,

    [SettingName("IS_BIOMETRIC_AUTH_ON")]
    [IosSettingName("useBiometricsToUnlockApp")]
    IsBiometricAuthOn = 29,

    [SettingName("STARTING_LOCATION")]
    StartingLocation = 38,

    [SettingName("SKIP_DRIVER_WARNING")]
    [IosSettingName("shouldShowDriverWarning")]
    SkipDriverWarning = 46,

    [SettingName("ACCEPTED_REGULATIONS_FILENAME")]
    [IosSettingName("regulationVersion")]
    AcceptedRegulationsFilename = 47,

    [SettingName("SELECTED_LANGUAGE_WEAK_SAVE")]
    SelectedLanguageWeakSave = 48,

    /// <summary>
    /// Unlike most keys, this one is camelCase; the attribute string is the key name, so keep it
    /// exactly as written.
    /// </summary>
    [SettingName("defLanguagePrefix")]
    [IosSettingName("LCLCurrentLanguageKey")]
    SelectedLanguage = 52,

    /// <summary>
    /// This member and the two later ones tagged BeforeStartupWhenUnlocked are the only members
    /// with an Accessibility attribute.
    /// </summary>
    [SettingName("defAppMode")]
    [IosSettingName("SOLLAZA.veldeRen.PreferedColorTheme")]
    [Accessibility(SettingAccessibilityType.BeforeStartupWhenUnlocked)]
    SelectedTheme = 53,

    /// <summary>
    /// Launched is 50, lower than the two members declared above it, so the order of values is not
    /// the order of declaration.
    /// </summary>
    [SettingName("launchedApp")]
    Launched = 50,

    /// <summary>
    /// TolledDataId and SentDataId carry only an iOS name; along with None, they are the only
    /// members without a SettingName.
    /// </summary>
    [IosSettingName("tolledIdIdentifier")]
    TolledDataId = 54,

    [IosSettingName("sentIdIdentifer")]
    SentDataId = 55,

    /// <summary>
    /// Every member from 100 to 126 carries a SettingName and no IosSettingName.
    /// </summary>
    [SettingName("API_PRIVATE_KEY")]
    ApiPrivateKey = 100,

    [SettingName("API_PUBLIC_KEY")]
    ApiPublicKey = 101,

    [SettingName("IS_FIRST_RUN")]
    IsFirstRun = 102,

    [SettingName("REGULATIONS_ACCEPTED")]
    RegulationsAccepted = 103,

    [SettingName("DEVICE_LANGUAGE_CODE")]
    DeviceLanguageCode = 104,

    /// <summary>
    /// The PIN and password counters and lock dates come in matching pairs, 105 to 108.
    /// </summary>
    [SettingName("PIN_AUTHENTICATION_ERROR_COUNTER")]
    PinAuthenticationErrorCounter = 105,

    [SettingName("PIN_AUTHENTICATION_LOCK_DATE")]
    PinAuthenticationLockDate = 106,

    [SettingName("PASSWORD_AUTHENTICATION_ERROR_COUNTER")]
    PasswordAuthenticationErrorCounter = 107,

    [SettingName("PASSWORD_AUTHENTICATION_LOCK_DATE")]
    PasswordAuthenticationLockDate = 108,

    /// <summary>
    /// The PIN and password salts, like the PIN and password themselves, are separate entries.
    /// </summary>
    [SettingName("PIN_SALT")]
    PinSalt = 109,

    [SettingName("PASSWORD_SALT")]
    PasswordSalt = 110,

    /// <summary>
    /// The entries from 111 to 114 and at 122 hold event hub settings: sampling rates, address,
    /// authorization header and package size.
    /// </summary>
    [SettingName("EVENT_HUB_TOLLED_SAMPLING_RATE")]
    EventHubTolledSamplingRate = 111,

    [SettingName("EVENT_HUB_SENT_SAMPLING_RATE")]
    EventHubSentSamplingRate = 112,

    [SettingName("EVENT_HUB_ADDRESS")]
    EventHubAddress = 113,

    [SettingName("EVENT_HUB_AUTHORIZATION_HEADER")]
    EventHubAuthorizationHeader = 114,

    [SettingName("LAST_LOCATION_SET_DATE_TIME")]
    LastLocationSetDateTime = 115,

    [SettingName("LOCATION_DATA_SEND_FAILED_DATE_TIME")]
    LocationDataSendFailedDateTime = 116,

    [SettingName("SELECTED_ENVIRONMENT_SETTINGS")]
    [Accessibility(SettingAccessibilityType.BeforeStartupWhenUnlocked)]
    SelectedEnvironmentSettings = 117,

    [SettingName("ACCEPTED_VERSION")]
    [Accessibility(SettingAccessibilityType.BeforeStartupWhenUnlocked)]
    AcceptedVersion = 118,

    [SettingName("LAST_RIDE_TIMER_TICK_DATE_TIME")]
    LastRideTimerTickDateTime = 119,

    [SettingName("LAST_STORED_LOCATION")]
    LastStoredLocation = 120,

    [SettingName("SKIP_CHARGER_RECOMMENDATION")]
    SkipChargerRecommendation = 121,

    [SettingName("EVENT_HUB_PACKAGE_SIZE")]
    EventHubPackageSize = 122,

    [SettingName("SHOW_CO2")]
    ShowCo2 = 123,

    //recent traveling with trailer
    [SettingName("RECENT_TRAVELING_WITH_TRAILER")]
    RecentTravelingWithTrailer = 124,

    [SettingName("DAYS_SINCE_TOLLED_EVENT_OUTDATED")]
    DaysSinceTolledEventOutdated = 125,
    
    [SettingName("REMOVE_OUTDATED_EVENTS")]
    RemoveOutdatedEvents = 126
}
