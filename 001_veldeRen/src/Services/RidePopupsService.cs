/*
 * Turns ride events into popups pushed through the popup navigation service. Yes/no questions go
 * through ShowQuestionAsync and the generic popup creator. Warnings and errors go through
 * ShowRideIssueAsync, which packs the title, description and light and dark icon names into
 * navigation parameters for the ride-issue creator. A few methods push a generic popup directly
 * when they need an OK button plus a Retry action, and sent-ride actions and charger
 * recommendations use their own creators. Each method returns the push task, so callers can await
 * the push.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using veldeRen.Application.Contracts;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.ChargerRecommendation;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Ride;
using veldeRen.Popups.Sent;
using veldeRen.Resources.Localization;

namespace veldeRen.Services;

/// <summary>
///     Shows the popups of a ride in progress: questions, warnings and errors.
/// </summary>
[ExcludeFromCodeCoverage]
public class RidePopupsService : IRidePopupsService
{
    /// <summary>
    /// The creators build the popup pages; this service only pushes what they return.
    /// </summary>
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly IParameterizablePopupCreator<GenericRideIssuePopup> _genericRideIssuePopupCreator;
    private readonly IParameterizablePopupCreator<SentActionsPopup> _sentActionsPopupCreator;
    private readonly IPopupCreator<ChargerRecommendationPopup> _chargerRecommendationPopupCreator;

    public RidePopupsService(IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IParameterizablePopupCreator<GenericRideIssuePopup> genericRideIssuePopupCreator,
        IParameterizablePopupCreator<SentActionsPopup> sentActionsPopupCreator,
        IPopupCreator<ChargerRecommendationPopup> chargerRecommendationPopupCreator)
    {
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _genericRideIssuePopupCreator = genericRideIssuePopupCreator;
        _sentActionsPopupCreator = sentActionsPopupCreator;
        _chargerRecommendationPopupCreator = chargerRecommendationPopupCreator;
    }

    /// <summary>
    /// travelingWithTrailer picks the attach question when true and the detach question when false;
    /// the answers are the default Yes and No.
    /// </summary>
    public Task AskIfWantToChangeTravelingWithTrailer(Func<Task> acceptAction, Func<Task> cancelAction, bool travelingWithTrailer) =>
        ShowQuestionAsync(acceptAction, cancelAction, Localization.TravelingWithTrailer,
            travelingWithTrailer ? Localization.TrailerAttachQuestion : Localization.TrailerDetachQuestion);

    /// <summary>
    /// Sent configurations get their own finish question, and every other configuration type shares
    /// the generic one; cancelAction may be left null.
    /// </summary>
    public Task AskIfWantToFinishRideAsync(Func<Task> acceptAction, RideConfigurationType rideConfigurationType, Func<Task> cancelAction = null) =>
        ShowQuestionAsync(acceptAction, cancelAction, Localization.FinishRide,
            rideConfigurationType == RideConfigurationType.Sent ? Localization.FinishSentRideQuestion : Localization.FinishRideQuestion);

    /// <summary>
    /// Shows an OK button for acceptAction with no cancel text, and the Retry text paired with
    /// additionalAction; errorCode is formatted into the description.
    /// </summary>
    public Task ShowVehicleActivationErrorAsync(Func<Task> acceptAction, string errorCode, Func<Task> additionalAction) =>
        _popupNavigation.PushAsync(_genericPopupCreator.Create(acceptAction, Localization.Ok, null,
            Localization.VehicleActivationFailed, string.Format(Localization.VehicleActivationError, errorCode),
            "vehicle_activation_error_light", Localization.Retry, additionalAction, null, "vehicle_activation_error_dark"));

    /// <summary>
    /// Unlike the activation error popup, this one is a question: Retry replaces Yes as the accept
    /// text, and No goes with cancelAction.
    /// </summary>
    public Task ShowRetryVehicleActivationAsync(Func<Task> acceptAction, Func<Task> cancelAction) =>
        ShowQuestionAsync(acceptAction, cancelAction, Localization.VehicleActivationFailed, Localization.RetryVehicleActivationQuestion,
            "vehicle_activation_failed_light", "vehicle_activation_failed_dark", Localization.Retry);

    /// <summary>
    /// Same question popup as the one above, with the ZslObu-specific question text.
    /// </summary>
    public Task ShowRetryVehicleActivationZslObuAsync(Func<Task> acceptAction, Func<Task> cancelAction) =>
        ShowQuestionAsync(acceptAction, cancelAction, Localization.VehicleActivationFailed, Localization.RetryZslObuVehicleActivationQuestion,
            "vehicle_activation_failed_light", "vehicle_activation_failed_dark", Localization.Retry);

    /// <summary>
    /// Like the activation error popup, but with a fixed description and no error code.
    /// </summary>
    public Task ShowCouldNotActivateVehicleAsync(Func<Task> acceptAction, Func<Task> additionalAction) =>
        _popupNavigation.PushAsync(_genericPopupCreator.Create(acceptAction, Localization.Ok, null,
            Localization.VehicleActivationFailed, Localization.CouldNotActivateVehicle,
            "vehicle_activation_failed_light", Localization.Retry, additionalAction, null, "vehicle_activation_failed_dark"));

    /// <summary>
    /// minutes is formatted into the warning text; the error variant below shows a fixed text
    /// instead.
    /// </summary>
    public Task ShowCouldNotFetchLocationWarningAsync(int minutes) =>
        ShowRideIssueAsync(Localization.IssueWithFetchingLocation, string.Format(Localization.CouldNotFetchLocationForMinutes, minutes), "no_location");

    public Task ShowCouldNotFetchLocationErrorAsync() =>
        ShowRideIssueAsync(Localization.IssueWithFetchingLocation, Localization.ApplicationCouldNotFetchCurrentLocation, "no_location");

    public Task ShowLowBatteryLevelWarningAsync(int level) =>
        ShowRideIssueAsync(Localization.LowBattery, string.Format(Localization.LowBatteryLevelWarning, level), "low_battery");

    /// <summary>
    /// Warnings and errors about sending share the no_internet_connection icon.
    /// </summary>
    public Task ShowCouldNotSendEventsWarningAsync(int minutes) =>
        ShowRideIssueAsync(Localization.IssueWithSendingData, string.Format(Localization.CouldNotSendEventsForMinutes, minutes), "no_internet_connection");

    public Task ShowCouldNotSendEventsErrorAsync() =>
        ShowRideIssueAsync(Localization.IssueWithSendingData, Localization.SendDataIssue, "no_internet_connection");

    public Task ShowBatterySaverModeIsEnabledAsync() =>
        ShowRideIssueAsync(Localization.BatterySaver, Localization.BatterySaverRequiredDescription, "low_battery");

    /// <summary>
    /// The sent item is passed as a navigation parameter under the "SentItem" key.
    /// </summary>
    public Task ShowSentDetailsActionsAsync(SentItem sentItem) =>
        _popupNavigation.PushAsync(_sentActionsPopupCreator.Create(
            NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SentItem", sentItem))));

    /// <summary>
    /// Passes no cancel action; action is the accept action of the Yes answer.
    /// </summary>
    public Task ShowFinishSentConfiguration(Func<Task> action) =>
        ShowQuestionAsync(action, null, Localization.SentRide, Localization.FinishSentConfigurationQuestion);

    public Task ShowAirplaneModeIsEnabledAsync() =>
        ShowRideIssueAsync(Localization.AirplaneMode, Localization.AirplaneModeRideDescription, "airplane_mode");

    /// <summary>
    /// The description is the text "Notification{reason}" under the reason's first declared name (the enum's other
    /// names for the same value have no text); a reason without one gets the generic security-issue text.
    /// </summary>
    public Task ShowRideTerminationInfoAsync(EnvironmentIntegrityBreakType environmentIntegrityBreakType)
    {
        // Each public static field of the enum is one named value. A value that is not declared,
        // such as a cast integer, matches none, and First throws InvalidOperationException.
        string reason = typeof(EnvironmentIntegrityBreakType).GetFields(BindingFlags.Public | BindingFlags.Static)
            .First(field => (EnvironmentIntegrityBreakType)field.GetValue(null)! == environmentIntegrityBreakType).Name;
        // GetString returns null for a missing key, which selects the fallback text; the lookup
        // uses the culture set on Localization.
        string description = Localization.ResourceManager.GetString($"Notification{reason}", Localization.Culture)
                             ?? Localization.SystemSecurityIssueDetectedDescription;

        // No accept action and no cancel text are passed; only the OK text, the title, the
        // description and the two icons are set.
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(null, Localization.Ok, null,
            Localization.RideWasTerminated, description, "ride_terminated_light", darkThemeIcon: "ride_terminated_dark"));
    }

    public Task ShowChargerRecommendationInfoAsync() =>
        _popupNavigation.PushAsync(_chargerRecommendationPopupCreator.Create());

    /// <summary>
    /// acceptText falls back to Yes, the cancel text is always No, and the optional icons stay null
    /// when they are not given.
    /// </summary>
    private Task ShowQuestionAsync(Func<Task> acceptAction, Func<Task> cancelAction, string title, string description,
        string icon = null, string darkThemeIcon = null, string acceptText = null) =>
        _popupNavigation.PushAsync(_genericPopupCreator.Create(acceptAction, acceptText ?? Localization.Yes, Localization.No,
            title, description, icon, cancelAction: cancelAction, darkThemeIcon: darkThemeIcon));

    /// <summary>
    /// The icon base name gets _light and _dark suffixes; for example, "low_battery" becomes
    /// "low_battery_light" and "low_battery_dark".
    /// </summary>
    private Task ShowRideIssueAsync(string title, string description, string icon) =>
        _popupNavigation.PushAsync(_genericRideIssuePopupCreator.Create(NavigationParametersHelper.BuildParameters(
            NavigationParametersHelper.ValueIs(GenericRideIssuePopupCreator.TitleParameter, title),
            NavigationParametersHelper.ValueIs(GenericRideIssuePopupCreator.DescriptionParameter, description),
            NavigationParametersHelper.ValueIs(GenericRideIssuePopupCreator.IconParameter, $"{icon}_light"),
            NavigationParametersHelper.ValueIs(GenericRideIssuePopupCreator.DarkThemeIconParameter, $"{icon}_dark"))));
}
