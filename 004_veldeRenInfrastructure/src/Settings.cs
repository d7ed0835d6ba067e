/*
 * Exposes app settings as typed properties over a store that holds only strings, converting each
 * value to and from text. Getters go through GetStringValue, then a typed parser that falls back
 * to a default when the stored text is empty or cannot be parsed. Setters format numbers and dates
 * with Domain.Settings.DefaultCulture and hand the text to the store. Per-property flags route a
 * value to iOS user defaults, a named Android preferences file or a keychain service, and a
 * property's getter and setter pass the same flags so both address the same entry. Saving a
 * nonblank BusinessNumber also clears IsFirstRun.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using veldeRen.Application.Contracts;
using veldeRen.Domain;
using veldeRen.Domain.Enums;
using Newtonsoft.Json;

namespace veldeRen.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public class Settings : ISettings
    {
        private ISafeStoreService _safeStoreService;

        /// <summary>
        /// Android preferences file used by both the SelectedLanguage getter and setter.
        /// </summary>
        private const string AndroidLanguageSettingsFileName = "language_settings";
        /// <summary>
        /// Keychain service name under which BusinessNumber is both read and written.
        /// </summary>
        private const string IOSCertsKeyChainServiceName = "com.melveto.nkspo.creds";

        public Settings(ISafeStoreService safeStoreService)
        {
            _safeStoreService = safeStoreService;
        }

        #region Public properties

        public string BusinessNumber
        {
            get => GetStringValue(Setting.BusinessNumber, keyChainServiceName: IOSCertsKeyChainServiceName);
            set
            {
                SaveValue(Setting.BusinessNumber, value,
                    keyChainServiceName: IOSCertsKeyChainServiceName);
                // A blank or null number leaves IsFirstRun as it was; any other value marks the
                // first run as finished.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    IsFirstRun = false;
                }
            }
        }

        public string RealmKey
        {
            get => GetStringValue(Setting.RealmKey);
            set => SaveValue(Setting.RealmKey, value);
        }

        public string ApiKeys
        {
            get => GetStringValue(Setting.ApiKeys);
            set => SaveValue(Setting.ApiKeys, value);
        }

        public string Status
        {
            get => GetStringValue(Setting.Status);
            set => SaveValue(Setting.Status, value);
        }

        public string RideStartTimestamp
        {
            // An empty or missing timestamp reads as "0".
            get => GetStringValue(Setting.RideStartTimestamp, defaultValue: "0");
            set => SaveValue(Setting.RideStartTimestamp, value);
        }

        public string RecentVehicle
        {
            get => GetStringValue(Setting.RecentVehicle);
            set => SaveValue(Setting.RecentVehicle, value);
        }

        public string DeviceId
        {
            get => GetStringValue(Setting.DeviceId);
            set => SaveValue(Setting.DeviceId, value);
        }

        public string RideCoordinatorConfiguration
        {
            // Missing configuration reads as "{}", an empty JSON object, rather than an empty
            // string.
            get => GetStringValue(Setting.RideCoordinatorConfiguration, defaultValue: "{}");
            set => SaveValue(Setting.RideCoordinatorConfiguration, value);
        }

        public string Pin
        {
            get => GetStringValue(Setting.Pin);
            set => SaveValue(Setting.Pin, value);
        }

        public string Password
        {
            get => GetStringValue(Setting.Password);
            set => SaveValue(Setting.Password, value);
        }

        public string StartingLocation
        {
            get => GetStringValue(Setting.StartingLocation);
            set => SaveValue(Setting.StartingLocation, value);
        }

        public string AcceptedRegulationsFilename
        {
            get => GetStringValue(setting: Setting.AcceptedRegulationsFilename, iosUserDefaults: true);
            set => SaveValue(setting: Setting.AcceptedRegulationsFilename, value: value, iosUserDefaults: true);
        }

        public bool IsBiometricAuthOn
        {
            // The positional true here is iosUserDefaults, not the default value, so a missing
            // entry reads as false.
            get => GetBoolValue(Setting.IsBiometricAuthOn, true);
            set => SaveValue(Setting.IsBiometricAuthOn, value, true);
        }

        public bool SkipDriverWarning
        {
            get => GetBoolValue(Setting.SkipDriverWarning, true);
            set => SaveValue(Setting.SkipDriverWarning, value, true);
        }

        public bool SelectedLanguageWeakSave
        {
            // Without a true argument this flag uses no platform routing and reads as false when
            // missing.
            get => GetBoolValue(Setting.SelectedLanguageWeakSave);
            set => SaveValue(Setting.SelectedLanguageWeakSave, value);
        }

        public bool Launched
        {
            get => GetBoolValue(Setting.Launched, true);
            set => SaveValue(Setting.Launched, value, true);
        }

        public long TolledDataId
        {
            // A missing or unparsable id reads as 0.
            get => GetLongValue(Setting.TolledDataId);
            set => SaveValue(Setting.TolledDataId, value);
        }

        public long SentDataId
        {
            get => GetLongValue(Setting.SentDataId);
            set => SaveValue(Setting.SentDataId, value);
        }

        public string ApiPrivateKey
        {
            get => GetStringValue(Setting.ApiPrivateKey);
            set => SaveValue(Setting.ApiPrivateKey, value);
        }

        public string ApiPublicKey
        {
            get => GetStringValue(Setting.ApiPublicKey);
            set => SaveValue(Setting.ApiPublicKey, value);
        }

        public bool IsFirstRun
        {
            // The third argument is the default, so a missing entry reads as true and a fresh
            // install counts as a first run.
            get => GetBoolValue(Setting.IsFirstRun, true, true);
            set => SaveValue(Setting.IsFirstRun, value, true);
        }

        public string SelectedLanguage
        {
            // Routed to iOS user defaults and to the Android language preferences file; the setter
            // passes the same pair so both address one entry.
            get => GetStringValue(
                setting: Setting.SelectedLanguage,
                iosUserDefaults: true,
                androidPreferencesFileName: AndroidLanguageSettingsFileName);
            set => SaveValue(
                setting: Setting.SelectedLanguage,
                value: value,
                iosUserDefaults: true,
                androidPreferencesFileName: AndroidLanguageSettingsFileName);
        }

        public bool RegulationsAccepted
        {
            get => GetBoolValue(Setting.RegulationsAccepted);
            set => SaveValue(Setting.RegulationsAccepted, value);
        }

        public string DeviceLanguageCode
        {
            get => GetStringValue(setting: Setting.DeviceLanguageCode, iosUserDefaults: true);
            set => SaveValue(setting: Setting.DeviceLanguageCode, value: value, iosUserDefaults: true);
        }

        public int PinAuthenticationErrorsCounter
        {
            get => GetIntValue(Setting.PinAuthenticationErrorCounter);
            set => SaveValue(Setting.PinAuthenticationErrorCounter, value);
        }

        public DateTime? PinAuthenticationLockDateTime
        {
            get => GetDateTimeValue(Setting.PinAuthenticationLockDate);
            // Assigning null stores an empty string, which reads back as null.
            set => SaveValue(Setting.PinAuthenticationLockDate, value);
        }

        public int PasswordAuthenticationErrorsCounter
        {
            get => GetIntValue(Setting.PasswordAuthenticationErrorCounter);
            set => SaveValue(Setting.PasswordAuthenticationErrorCounter, value);
        }

        public DateTime? PasswordAuthenticationLockDateTime
        {
            get => GetDateTimeValue(Setting.PasswordAuthenticationLockDate);
            set => SaveValue(Setting.PasswordAuthenticationLockDate, value);
        }

        public string PinSalt
        {
            get => GetStringValue(Setting.PinSalt);
            set => SaveValue(Setting.PinSalt, value);
        }

        public string PasswordSalt
        {
            get => GetStringValue(Setting.PasswordSalt);
            set => SaveValue(Setting.PasswordSalt, value);
        }

        public ThemeOption SelectedThemeOption
        {
            // A missing or non-numeric entry reads as 0 and is cast to ThemeOption even if no
            // member has that value.
            get => (ThemeOption)GetIntValue(
                setting: Setting.SelectedTheme,
                iosUserDefaults: true,
                androidPreferencesFileName: "app_mode_settings");
            // The setter calls the store directly because no int SaveValue overload takes an
            // Android preferences file name; it must keep the same flags and file name as the
            // getter.
            set => _safeStoreService.SaveValue(
                setting: Setting.SelectedTheme,
                value: ((int)value).ToString(Domain.Settings.DefaultCulture),
                iosUserDefaults: true,
                androidPreferencesFileName: "app_mode_settings");
        }

        public int EventHubTolledSamplingRate
        {
            get => GetIntValue(Setting.EventHubTolledSamplingRate);
            set => SaveValue(Setting.EventHubTolledSamplingRate, value);
        }

        public int EventHubSentSamplingRate
        {
            get => GetIntValue(Setting.EventHubSentSamplingRate);
            set => SaveValue(Setting.EventHubSentSamplingRate, value);
        }

        public string EventHubAddress
        {
            get => GetStringValue(Setting.EventHubAddress);
            set => SaveValue(Setting.EventHubAddress, value);
        }

        public string EventHubAuthorizationHeader
        {
            get => GetStringValue(Setting.EventHubAuthorizationHeader);
            set => SaveValue(Setting.EventHubAuthorizationHeader, value);
        }

        public DateTime? LastLocationSetDateTime
        {
            // Uses the iosUserDefaults DateTime overload; null is stored as empty text and reads
            // back as null.
            get => GetDateTimeValue(Setting.LastLocationSetDateTime, true);
            set => SaveValue(Setting.LastLocationSetDateTime, value, true);
        }

        public DateTime? LocationDataSendFailedDateTime
        {
            get => GetDateTimeValue(Setting.LocationDataSendFailedDateTime, true);
            set => SaveValue(Setting.LocationDataSendFailedDateTime, value, true);
        }

        public string SelectedEnvironmentSettings
        {
            get => GetStringValue(Setting.SelectedEnvironmentSettings, true);
            set => SaveValue(Setting.SelectedEnvironmentSettings, value, true);
        }

        public int? AcceptedVersion
        {
            // GetIntValue returns a plain int, so this never yields null; a missing entry reads as
            // 0.
            get => GetIntValue(Setting.AcceptedVersion, true);
            // Null is saved as 0, so null and 0 cannot be told apart on the next read.
            set => SaveValue(Setting.AcceptedVersion, value ?? 0, true);
        }

        public DateTime? LastRideTimerTickDateTime
        {
            get => GetDateTimeValue(Setting.LastRideTimerTickDateTime, true);
            set => SaveValue(Setting.LastRideTimerTickDateTime, value, true);
        }

        public Domain.Models.Location.VeldeRenLocation LastKnownLocation
        {
            // Stored as JSON; a missing entry reads as null.
            get => GetObjectValue<Domain.Models.Location.VeldeRenLocation>(Setting.LastStoredLocation, null);
            set => SaveObjectValue(Setting.LastStoredLocation, value);
        }

        public bool SkipChargerRecommendation
        {
            get => GetBoolValue(Setting.SkipChargerRecommendation, true);
            set => SaveValue(Setting.SkipChargerRecommendation, value, true);
        }

        public int EventHubPackageSize
        {
            get => GetIntValue(Setting.EventHubPackageSize, true);
            set => SaveValue(Setting.EventHubPackageSize, value, true);
        }

        public bool ShowCo2
        {
            get => GetBoolValue(Setting.ShowCo2, true);
            set => SaveValue(Setting.ShowCo2, value, true);
        }

        public bool RecentTravelingWithTrailer
        {
            get => GetBoolValue(Setting.RecentTravelingWithTrailer, true);
            set => SaveValue(Setting.RecentTravelingWithTrailer, value, true);
        }

        public int DaysSinceTolledEventOutdated
        {
            // A missing entry reads as 0 days.
            get => GetIntValue(Setting.DaysSinceTolledEventOutdated, true);
            set => SaveValue(Setting.DaysSinceTolledEventOutdated, value, true);
        }

        public bool RemoveOutdatedEvents
        {
            // Reads as true when nothing is stored.
            get => GetBoolValue(Setting.RemoveOutdatedEvents, true, true);
            set => SaveValue(Setting.RemoveOutdatedEvents, value, true);
        }
        #endregion

        #region Reading helpers

        /// <summary>
        /// Parses the stored text as an integer in DefaultCulture. For example, "42" gives 42,
        /// while an empty, missing or non-numeric entry such as "abc" gives defaultValue; "12.5"
        /// also fails because NumberStyles.Integer allows no decimal point.
        /// </summary>
        private int GetIntValue(Setting setting, bool iosUserDefaults = false,
            string androidPreferencesFileName = null, int defaultValue = default)
        {
            var itemString = GetStringValue(setting, iosUserDefaults, androidPreferencesFileName);
            if (!string.IsNullOrEmpty(itemString) && int.TryParse(itemString, NumberStyles.Integer,
                    Domain.Settings.DefaultCulture, out var itemInt))
            {
                return itemInt;
            }

            return defaultValue;
        }

        private string GetStringValue(Setting setting, bool iosUserDefaults = false,
            string androidPreferencesFileName = null, string defaultValue = "",
            string keyChainServiceName = null)
        {
            // The default is passed to the store and also substituted here when the store returns
            // null or empty text, so an entry saved as an empty string reads the same as a missing
            // one.
            var itemString = _safeStoreService.GetValue(setting, iosUserDefaults, androidPreferencesFileName,
                defaultValue, keyChainServiceName);
            return string.IsNullOrEmpty(itemString) ? defaultValue : itemString;
        }

        /// <summary>
        /// Reads with no platform routing and returns defaultValue on empty or unparsable text.
        /// </summary>
        private long GetLongValue(Setting setting, long defaultValue = default)
        {
            var itemString = GetStringValue(setting);
            if (!string.IsNullOrEmpty(itemString) && long.TryParse(itemString, NumberStyles.Integer,
                    Domain.Settings.DefaultCulture, out var itemLong))
            {
                return itemLong;
            }

            return defaultValue;
        }

        /// <summary>
        /// Accepts "0" and "1" as well as the "True"/"False" text written by the bool SaveValue
        /// overload, with bool.TryParse ignoring case; any other text gives defaultValue.
        /// </summary>
        private bool GetBoolValue(Setting setting, bool iosUserDefaults = false,
            bool defaultValue = default)
        {
            var itemString = GetStringValue(setting, iosUserDefaults);
            if (!string.IsNullOrEmpty(itemString))
            {
                switch (itemString)
                {
                    case "0":
                        return false;
                    case "1":
                        return true;
                    default:
                        {
                            if (bool.TryParse(itemString, out var itemBool))
                            {
                                return itemBool;
                            }

                            break;
                        }
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Missing text yields defaultValue; otherwise the text is deserialized with Json.NET,
        /// which throws on malformed JSON.
        /// </summary>
        private T GetObjectValue<T>(Setting setting, T defaultValue)
        {
            var itemString = GetStringValue(setting);
            return string.IsNullOrEmpty(itemString) ? defaultValue : JsonConvert.DeserializeObject<T>(itemString);
        }

        /// <summary>
        /// Returns null for empty or unparsable text. Parsing uses the same DefaultCulture the
        /// setters format with, and since those setters write the culture's general date format,
        /// which keeps whole seconds only, fractions of a second are lost on read-back.
        /// </summary>
        private DateTime? GetDateTimeValue(Setting setting, bool iosUserDefaults = false)
        {
            var itemString = GetStringValue(setting, iosUserDefaults);
            if (!string.IsNullOrEmpty(itemString)
                && DateTime.TryParse(itemString, Domain.Settings.DefaultCulture, DateTimeStyles.None, out var itemDateTime))
            {
                return itemDateTime;
            }

            return null;
        }

        #endregion

        #region Saving helpers

        /// <summary>
        /// Formats the number with DefaultCulture so GetIntValue can parse it back; only iOS
        /// user-defaults routing is available here.
        /// </summary>
        private void SaveValue(Setting setting, int value, bool iosUserDefaults = false)
        {
            SaveValue(setting, value.ToString(Domain.Settings.DefaultCulture), iosUserDefaults);
        }

        /// <summary>
        /// Every other SaveValue overload and SaveObjectValue end here, except the two DateTime
        /// overloads, which call the store directly.
        /// </summary>
        private void SaveValue(Setting setting, string value, bool iosUserDefaults = false,
            string androidPreferencesFileName = null,
            string keyChainServiceName = null)
        {
            _safeStoreService.SaveValue(setting, value, iosUserDefaults,
                androidPreferencesFileName, keyChainServiceName);
        }

        /// <summary>
        /// Long values are saved without any routing flags, matching GetLongValue.
        /// </summary>
        private void SaveValue(Setting setting, long value)
        {
            SaveValue(setting, value.ToString(Domain.Settings.DefaultCulture));
        }

        /// <summary>
        /// bool.ToString writes "True" or "False", which GetBoolValue reads back through
        /// bool.TryParse.
        /// </summary>
        private void SaveValue(Setting setting, bool value, bool iosUserDefaults = false)
        {
            SaveValue(setting, value.ToString(), iosUserDefaults);
        }

        /// <summary>
        /// Null is stored as an empty string, which GetDateTimeValue reads back as null.
        /// </summary>
        private void SaveValue(Setting setting, DateTime? value)
        {
            _safeStoreService.SaveValue(setting, value?.ToString(Domain.Settings.DefaultCulture) ?? string.Empty);
        }

        /// <summary>
        /// Same as the overload above but routed to iOS user defaults when asked.
        /// </summary>
        private void SaveValue(Setting setting, DateTime? value, bool iosUserDefaults)
        {
            _safeStoreService.SaveValue(setting, value?.ToString(Domain.Settings.DefaultCulture) ?? string.Empty,
                iosUserDefaults);
        }

        /// <summary>
        /// Serializes with Json.NET default settings; a null value is written as the text null and
        /// deserializes back to null for reference types.
        /// </summary>
        private void SaveObjectValue<T>(Setting setting, T value)
        {
            var itemString = JsonConvert.SerializeObject(value);
            SaveValue(setting, itemString);
        }
        #endregion
    }
}
