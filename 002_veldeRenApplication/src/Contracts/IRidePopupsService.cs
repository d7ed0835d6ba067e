/*
 * Declares popups shown during a ride. They cover trailer-change and finish-ride confirmations,
 * and vehicle activation errors and retries. They also cover location, event-sending and battery
 * warnings, SENT details and finish actions, airplane mode, termination info and charger
 * recommendations. The confirmation popups take async callbacks for the user's choices.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Application.Contracts;

public interface IRidePopupsService
{
    Task AskIfWantToChangeTravelingWithTrailer(
        Func<Task> acceptAction,
        Func<Task> cancelAction,
        bool travelingWithTrailer);

    /// <summary>
    /// cancelAction is optional and defaults to null. In every other popup here that takes
    /// callbacks, they are required.
    /// </summary>
    Task AskIfWantToFinishRideAsync(Func<Task> acceptAction, RideConfigurationType rideConfigurationType, Func<Task> cancelAction = null);

    /// <summary>
    /// Takes an errorCode string along with the accept and additional callbacks.
    /// </summary>
    Task ShowVehicleActivationErrorAsync(Func<Task> acceptAction, string errorCode, Func<Task> additionalAction);

    Task ShowRetryVehicleActivationAsync(Func<Task> acceptAction, Func<Task> cancelAction);

    Task ShowRetryVehicleActivationZslObuAsync(Func<Task> acceptAction, Func<Task> cancelAction);

    Task ShowCouldNotActivateVehicleAsync(Func<Task> acceptAction, Func<Task> additionalAction);

    /// <summary>
    /// The Warning variants take a number, either minutes or a battery level. The matching Error
    /// variants take none.
    /// </summary>
    Task ShowCouldNotFetchLocationWarningAsync(int minutes);

    Task ShowCouldNotFetchLocationErrorAsync();

    Task ShowLowBatteryLevelWarningAsync(int level);

    Task ShowCouldNotSendEventsWarningAsync(int minutes);

    Task ShowCouldNotSendEventsErrorAsync();

    Task ShowBatterySaverModeIsEnabledAsync();
    
    Task ShowSentDetailsActionsAsync(SentItem sentItem);

    Task ShowFinishSentConfiguration(Func<Task> action);

    Task ShowAirplaneModeIsEnabledAsync();

    Task ShowRideTerminationInfoAsync(EnvironmentIntegrityBreakType environmentIntegrityBreakType);

    Task ShowChargerRecommendationInfoAsync();
}
