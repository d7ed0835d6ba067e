// The app's texts (Localization.resx), read through a ResourceManager so the culture set by the
// app's language choice applies.
namespace veldeRen.Resources.Localization
{
    public class Localization
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("veldeRen.Resources.Localization.Localization", typeof(Localization).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string AboutApplicationDescription => ResourceManager.GetString("AboutApplicationDescription", Culture);
        public static string AboutApplicationOwner => ResourceManager.GetString("AboutApplicationOwner", Culture);
        public static string ActiveVehicleDataWillBeForgotten => ResourceManager.GetString("ActiveVehicleDataWillBeForgotten", Culture);
        public static string AirplaneMode => ResourceManager.GetString("AirplaneMode", Culture);
        public static string AirplaneModeMonitoringTermination => ResourceManager.GetString("AirplaneModeMonitoringTermination", Culture);
        public static string AirplaneModeRideDescription => ResourceManager.GetString("AirplaneModeRideDescription", Culture);
        public static string ApplicationCouldNotFetchCurrentLocation => ResourceManager.GetString("ApplicationCouldNotFetchCurrentLocation", Culture);
        public static string ApplicationLocked => ResourceManager.GetString("ApplicationLocked", Culture);
        public static string ApplicationWithGivenDataDoesNotExistsOrIncorrectData => ResourceManager.GetString("ApplicationWithGivenDataDoesNotExistsOrIncorrectData", Culture);
        public static string AreYouSureToCancelConfiguration => ResourceManager.GetString("AreYouSureToCancelConfiguration", Culture);
        public static string AreYouSureToCancelConfigurationWithChanges => ResourceManager.GetString("AreYouSureToCancelConfigurationWithChanges", Culture);
        public static string AreYouSureYouWantToEndZslObuMonitoring => ResourceManager.GetString("AreYouSureYouWantToEndZslObuMonitoring", Culture);
        public static string Attention => ResourceManager.GetString("Attention", Culture);
        public static string BatterySaver => ResourceManager.GetString("BatterySaver", Culture);
        public static string BatterySaverRequiredDescription => ResourceManager.GetString("BatterySaverRequiredDescription", Culture);
        public static string Begin => ResourceManager.GetString("Begin", Culture);
        public static string ByDownloadingLatestVersionYouGetLatestFunctionalitiesImprovementsAndFixes => ResourceManager.GetString("ByDownloadingLatestVersionYouGetLatestFunctionalitiesImprovementsAndFixes", Culture);
        public static string CancelConfiguration => ResourceManager.GetString("CancelConfiguration", Culture);
        public static string Clean => ResourceManager.GetString("Clean", Culture);
        public static string Close => ResourceManager.GetString("Close", Culture);
        public static string Confirm => ResourceManager.GetString("Confirm", Culture);
        public static string ConfirmCancel => ResourceManager.GetString("ConfirmCancel", Culture);
        public static string ConfirmEnd => ResourceManager.GetString("ConfirmEnd", Culture);
        public static string ConnectPhoneToChargerNotification => ResourceManager.GetString("ConnectPhoneToChargerNotification", Culture);
        public static string Continue => ResourceManager.GetString("Continue", Culture);
        public static string CopiedToClipboardInfo => ResourceManager.GetString("CopiedToClipboardInfo", Culture);
        public static string CouldNotActivateVehicle => ResourceManager.GetString("CouldNotActivateVehicle", Culture);
        public static string CouldNotFetchLocationForMinutes => ResourceManager.GetString("CouldNotFetchLocationForMinutes", Culture);
        public static string CouldNotFetchOldData => ResourceManager.GetString("CouldNotFetchOldData", Culture);
        public static string CouldNotMigrateData => ResourceManager.GetString("CouldNotMigrateData", Culture);
        public static string CouldNotSendEventsForMinutes => ResourceManager.GetString("CouldNotSendEventsForMinutes", Culture);
        public static string CurrentAppVersion => ResourceManager.GetString("CurrentAppVersion", Culture);
        public static string DoYouWantToAddSelectedSentToTrip => ResourceManager.GetString("DoYouWantToAddSelectedSentToTrip", Culture);
        public static string DoYouWantToCancelSendingLocationForTheSelectedSentTransport => ResourceManager.GetString("DoYouWantToCancelSendingLocationForTheSelectedSentTransport", Culture);
        public static string DoYouWantToFinishSendingLocationForTheSelectedSentTransport => ResourceManager.GetString("DoYouWantToFinishSendingLocationForTheSelectedSentTransport", Culture);
        public static string EndZslObuMonitoring => ResourceManager.GetString("EndZslObuMonitoring", Culture);
        public static string Error => ResourceManager.GetString("Error", Culture);
        public static string FinishRide => ResourceManager.GetString("FinishRide", Culture);
        public static string FinishRideQuestion => ResourceManager.GetString("FinishRideQuestion", Culture);
        public static string FinishSentConfigurationQuestion => ResourceManager.GetString("FinishSentConfigurationQuestion", Culture);
        public static string FinishSentRideQuestion => ResourceManager.GetString("FinishSentRideQuestion", Culture);
        public static string GoToIKK => ResourceManager.GetString("GoToIKK", Culture);
        public static string InternalServerErrorOccurred => ResourceManager.GetString("InternalServerErrorOccurred", Culture);
        public static string IssueWithBillingRideGoBackToApp => ResourceManager.GetString("IssueWithBillingRideGoBackToApp", Culture);
        public static string IssueWithFetchingLocation => ResourceManager.GetString("IssueWithFetchingLocation", Culture);
        public static string IssueWithSendingData => ResourceManager.GetString("IssueWithSendingData", Culture);
        public static string ListenOnGpsLocationInBackgroundStarted => ResourceManager.GetString("ListenOnGpsLocationInBackgroundStarted", Culture);
        public static string Locator => ResourceManager.GetString("Locator", Culture);
        public static string LowBattery => ResourceManager.GetString("LowBattery", Culture);
        public static string LowBatteryLevelWarning => ResourceManager.GetString("LowBatteryLevelWarning", Culture);
        public static string MigrationIssueOccurs => ResourceManager.GetString("MigrationIssueOccurs", Culture);
        public static string MonitoringWasTerminated => ResourceManager.GetString("MonitoringWasTerminated", Culture);
        public static string MultipleRideAddAppInfoDescription => ResourceManager.GetString("MultipleRideAddAppInfoDescription", Culture);
        public static string MultipleRideAddAppInfoTitle => ResourceManager.GetString("MultipleRideAddAppInfoTitle", Culture);
        public static string NewPin => ResourceManager.GetString("NewPin", Culture);
        public static string NewVersionAppearedUpdateIsRequired => ResourceManager.GetString("NewVersionAppearedUpdateIsRequired", Culture);
        public static string Next => ResourceManager.GetString("Next", Culture);
        public static string No => ResourceManager.GetString("No", Culture);
        public static string NoInternetConnection => ResourceManager.GetString("NoInternetConnection", Culture);
        public static string NotificationAirplaneModeEnabled => ResourceManager.GetString("NotificationAirplaneModeEnabled", Culture);
        public static string NotificationBackgroundFetchDisabled => ResourceManager.GetString("NotificationBackgroundFetchDisabled", Culture);
        public static string NotificationConfiguredVehicleDeleted => ResourceManager.GetString("NotificationConfiguredVehicleDeleted", Culture);
        public static string NotificationDuplicateDetected => ResourceManager.GetString("NotificationDuplicateDetected", Culture);
        public static string NotificationFakeLocationDetected => ResourceManager.GetString("NotificationFakeLocationDetected", Culture);
        public static string NotificationGpsDisabled => ResourceManager.GetString("NotificationGpsDisabled", Culture);
        public static string NotificationInvalidTimeDetected => ResourceManager.GetString("NotificationInvalidTimeDetected", Culture);
        public static string NotificationsMigration => ResourceManager.GetString("NotificationsMigration", Culture);
        public static string Ok => ResourceManager.GetString("Ok", Culture);
        public static string PasswordIsChanged => ResourceManager.GetString("PasswordIsChanged", Culture);
        public static string PasswordIsTooShort => ResourceManager.GetString("PasswordIsTooShort", Culture);
        public static string PasswordMustContainsAtLeastOneDigit => ResourceManager.GetString("PasswordMustContainsAtLeastOneDigit", Culture);
        public static string PasswordsAreDifferent => ResourceManager.GetString("PasswordsAreDifferent", Culture);
        public static string PinCodeIsChanged => ResourceManager.GetString("PinCodeIsChanged", Culture);
        public static string PinCodeIsReset => ResourceManager.GetString("PinCodeIsReset", Culture);
        public static string PinWasSet => ResourceManager.GetString("PinWasSet", Culture);
        public static string PinsAreDifferent => ResourceManager.GetString("PinsAreDifferent", Culture);
        public static string PleaseDisableAirplaneModeZslObu => ResourceManager.GetString("PleaseDisableAirplaneModeZslObu", Culture);
        public static string RemovedLessThan5Messages => ResourceManager.GetString("RemovedLessThan5Messages", Culture);
        public static string RemovedMoreThan5Messages => ResourceManager.GetString("RemovedMoreThan5Messages", Culture);
        public static string RemovedSingleMessage => ResourceManager.GetString("RemovedSingleMessage", Culture);
        public static string RepeatPin => ResourceManager.GetString("RepeatPin", Culture);
        public static string Retry => ResourceManager.GetString("Retry", Culture);
        public static string RetryVehicleActivationQuestion => ResourceManager.GetString("RetryVehicleActivationQuestion", Culture);
        public static string RetryZslObuVehicleActivationQuestion => ResourceManager.GetString("RetryZslObuVehicleActivationQuestion", Culture);
        public static string Revert => ResourceManager.GetString("Revert", Culture);
        public static string RideConfigurationMigration => ResourceManager.GetString("RideConfigurationMigration", Culture);
        public static string RideEventsIdMigration => ResourceManager.GetString("RideEventsIdMigration", Culture);
        public static string RideEventsMigration => ResourceManager.GetString("RideEventsMigration", Culture);
        public static string RideHistoryMigration => ResourceManager.GetString("RideHistoryMigration", Culture);
        public static string RideRealizationAppInfoDescription => ResourceManager.GetString("RideRealizationAppInfoDescription", Culture);
        public static string RideRealizationAppInfoTitle => ResourceManager.GetString("RideRealizationAppInfoTitle", Culture);
        public static string RideRealizationAssistAppInfoDescription => ResourceManager.GetString("RideRealizationAssistAppInfoDescription", Culture);
        public static string RideRealizationAssistAppInfoTitle => ResourceManager.GetString("RideRealizationAssistAppInfoTitle", Culture);
        public static string RideWasTerminated => ResourceManager.GetString("RideWasTerminated", Culture);
        public static string SelectedVehicleWillOnlyBeUsedToMonitorZslObu => ResourceManager.GetString("SelectedVehicleWillOnlyBeUsedToMonitorZslObu", Culture);
        public static string SendDataIssue => ResourceManager.GetString("SendDataIssue", Culture);
        public static string SentRide => ResourceManager.GetString("SentRide", Culture);
        public static string ServerError => ResourceManager.GetString("ServerError", Culture);
        public static string Set => ResourceManager.GetString("Set", Culture);
        public static string SetPin => ResourceManager.GetString("SetPin", Culture);
        public static string StartZslObuMonitoring => ResourceManager.GetString("StartZslObuMonitoring", Culture);
        public static string StartingLocationMigration => ResourceManager.GetString("StartingLocationMigration", Culture);
        public static string SystemSecurityIssueDetectedDescription => ResourceManager.GetString("SystemSecurityIssueDetectedDescription", Culture);
        public static string TapToCopyDeviceIdToClipboard => ResourceManager.GetString("TapToCopyDeviceIdToClipboard", Culture);
        public static string TimeOnDevice => ResourceManager.GetString("TimeOnDevice", Culture);
        public static string TimeOnDeviceDescription => ResourceManager.GetString("TimeOnDeviceDescription", Culture);
        public static string ToGetLatestFeaturesAndImprovementsDownloadTheLatestVersionNow => ResourceManager.GetString("ToGetLatestFeaturesAndImprovementsDownloadTheLatestVersionNow", Culture);
        public static string Today => ResourceManager.GetString("Today", Culture);
        public static string TrailerAttachQuestion => ResourceManager.GetString("TrailerAttachQuestion", Culture);
        public static string TrailerDetachQuestion => ResourceManager.GetString("TrailerDetachQuestion", Culture);
        public static string TravelingWithTrailer => ResourceManager.GetString("TravelingWithTrailer", Culture);
        public static string TryAgain => ResourceManager.GetString("TryAgain", Culture);
        public static string Understand => ResourceManager.GetString("Understand", Culture);
        public static string VehicleActivationError => ResourceManager.GetString("VehicleActivationError", Culture);
        public static string VehicleActivationFailed => ResourceManager.GetString("VehicleActivationFailed", Culture);
        public static string VeldeRenPL => ResourceManager.GetString("VeldeRenPL", Culture);
        public static string WhatIsLocatorAndHowToUseIt => ResourceManager.GetString("WhatIsLocatorAndHowToUseIt", Culture);
        public static string Yes => ResourceManager.GetString("Yes", Culture);
        public static string YesCancel => ResourceManager.GetString("YesCancel", Culture);
        public static string YourDeviceId => ResourceManager.GetString("YourDeviceId", Culture);
        public static string ZslObuConfigurationConfirmationInfo => ResourceManager.GetString("ZslObuConfigurationConfirmationInfo", Culture);
    }
}
