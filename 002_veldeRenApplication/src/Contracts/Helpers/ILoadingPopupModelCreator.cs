/*
 * Exposes three LoadingPopupModel instances, one each for data loading, vehicle activation and
 * device activation.
 */
using veldeRen.Application.Models;

namespace veldeRen.Application.Contracts.Helpers;

public interface ILoadingPopupModelCreator
{
    LoadingPopupModel DataIsBeingLoadedPopup { get; }

    LoadingPopupModel VehicleActivationInProgressPopup { get; }

    LoadingPopupModel DeviceActivationInProgressPopup { get; }
}
