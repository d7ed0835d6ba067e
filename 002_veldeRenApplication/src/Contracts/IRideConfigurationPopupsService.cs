/*
 * Declares the popups shown while a ride is configured. They cover cancel confirmation, weight,
 * vehicle and ride-type information, and a SENT offline-start warning.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface IRideConfigurationPopupsService
{
    Task AskIfWantToCancelConfigurationAsync(bool hasChanges);

    Task ShowWeightExceededInformationAsync();

    Task ShowMissingVehicleWarningAsync();

    Task ShowAvailableRideTypesInformationAsync();

    Task ShowVehicleChangedWarningAsync();

    Task ShowVehicleAndBillingAccountInformation();

    /// <summary>
    /// The caller supplies async callbacks for accepting and for cancelling.
    /// </summary>
    Task ShowSentOfflineStartWarningAsync(
        Func<Task> acceptAction,
        Func<Task> cancelAction);
}
