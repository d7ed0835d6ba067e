using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Localization;
using veldeRen.Application.Contracts;
using veldeRen.Builders;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.AvailableRideTypes;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.ViewModels.Vehicle;
using Microsoft.Maui.Devices;

namespace veldeRen.Services;

/// <summary>
///     Show different types of popups related to ride configuration.
/// </summary>
[ExcludeFromCodeCoverage]
public class RideConfigurationPopupsService : IRideConfigurationPopupsService
{
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly IPopupCreator<AvailableRideTypesPopup> _availableRideTypesPopupCreator;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IWebBrowserService _webBrowserService;
    private readonly IAppSettingsService _appSettingsService;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RideConfigurationPopupsService" /> class.
    /// </summary>
    /// <param name="popupNavigation">
    ///     Represents the navigation operations with popups in the application. Navigation related to
    ///     <see cref="IGenericPopupCreator" />.
    /// </param>
    /// <param name="genericPopupCreator">
    ///     Preparing popup to use in the application - <see cref="IGenericPopupCreator" />.
    /// </param>
    /// <param name="availableRideTypesPopupCreator">
    ///     Preparing popup to use in the application - <see cref="IPopupCreator{TPopup}" /> related to
    ///     <see cref="AvailableRideTypesPopup" />.
    /// </param>
    public RideConfigurationPopupsService(IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IPopupCreator<AvailableRideTypesPopup> availableRideTypesPopupCreator,
        IETollNavigationService veldeRenNavigationService,
        IWebBrowserService webBrowserService,
        IAppSettingsService appSettingsService)
    {
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _availableRideTypesPopupCreator = availableRideTypesPopupCreator;
        _veldeRenNavigationService = veldeRenNavigationService;
        _webBrowserService = webBrowserService;
        _appSettingsService = appSettingsService;
    }

    /// <summary>
    ///     Show popup informing about exceeded weight.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public Task ShowWeightExceededInformationAsync()
    {
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            null,
            LocalizationResourceManager.Instance["Close"].ToString(),
            null,
            LocalizationResourceManager.Instance["WeightExceeded"].ToString(),
            LocalizationResourceManager.Instance["WeightExceededInformation"].ToString(),
            "weight_exceeded_light",
            null,
            null,
            null,
            "weight_exceeded_dark",
            null
        ));
    }

    /// <summary>
    /// Confirming navigates back; the secondary button opens the association page, with the browser
    /// flag set only on iOS.
    /// </summary>
    public Task ShowMissingVehicleWarningAsync()
    {
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            async Task () => await _veldeRenNavigationService.GoBackAsync(null, false, false),
            LocalizationResourceManager.Instance["Ok"].ToString(),
            null,
            LocalizationResourceManager.Instance["CannotStartARide"].ToString(),
            LocalizationResourceManager.Instance["VehicleYouChosenWasDeletedAssignNew"].ToString(),
            "cant_start_ride_because_of_different_vehicle_light",
            Localization.GoToIKK,
            async () => await _webBrowserService.OpenPageAsync(_appSettingsService.GetConfigValue("ID_ASSOCIATION_URL"),
                DeviceInfo.Platform == DevicePlatform.iOS),
            null,
            "cant_start_ride_because_of_different_vehicle_dark",
            null
        ));
    }

    /// <summary>
    ///     Show popup for choosing available ride types.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public Task ShowAvailableRideTypesInformationAsync()
    {
        return _popupNavigation.PushAsync(_availableRideTypesPopupCreator.Create());
    }

    /// <summary>
    ///     Show popup informing about vehicle changed and needed to configure it again.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public Task ShowVehicleChangedWarningAsync()
    {
        // Confirming opens vehicle selection with a flag asking that screen to set and return the
        // current vehicle.
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            async Task () => await _veldeRenNavigationService.NavigateAsync(ChooseVM.NavigationId,
                NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs(
                    "SetAndReturnCurrentVehicle",
                    true)),
                false,
                false,
                false,
                false,
                null,
                false),
            LocalizationResourceManager.Instance["SelectVehicle"].ToString(),
            LocalizationResourceManager.Instance["CancelConfiguration"].ToString(),
            LocalizationResourceManager.Instance["VehicleDeletedChooseOther"].ToString(),
            LocalizationResourceManager.Instance["CantStartRideBecauseOfDifferentVehicle"].ToString(),
            "cant_start_ride_because_of_different_vehicle_light",
            null,
            null,
            null,
            "cant_start_ride_because_of_different_vehicle_dark",
            null
        ));
    }

    /// <summary>
    ///     Show popup informing what is vehicle and billing account.
    /// </summary>
    public Task ShowVehicleAndBillingAccountInformation()
    {
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            null,
            LocalizationResourceManager.Instance["Close"].ToString(),
            null,
            LocalizationResourceManager.Instance["VehicleAndBillingAccount"].ToString(),
            LocalizationResourceManager.Instance["VehicleAndBillingAccountDescription"].ToString(),
            "vehicle_and_billing_account_light",
            null,
            null,
            null,
            "vehicle_and_billing_account_dark",
            NumericListBuilder.Build(
                LocalizationResourceManager.Instance["VehicleAndBillingAccountDescriptionVehicle"].ToString(),
                LocalizationResourceManager.Instance["VehicleAndBillingAccountDescriptionAccount"].ToString())
        ));
    }

    /// <summary>
    ///     Show warning popup when vehicle started offline which need to be updated.
    /// </summary>
    /// <param name="acceptAction">Action bind to accept button.</param>
    /// <param name="cancelAction">Action bind to cancel button.</param>
    /// <returns><see cref="Task" /></returns>
    public Task ShowSentOfflineStartWarningAsync(Func<Task> acceptAction, Func<Task> cancelAction)
    {
        // Unlike the other popups this passes explicit push options, and the caller supplies both
        // button actions.
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            acceptAction,
            LocalizationResourceManager.Instance["Continue"].ToString(),
            LocalizationResourceManager.Instance["Cancel"].ToString(),
            LocalizationResourceManager.Instance["SentDisconnected"].ToString(),
            LocalizationResourceManager.Instance["SentRequestsUpdateFailure"].ToString(),
            "vehicle_activation_error_light",
            null,
            null,
            cancelAction,
            "vehicle_activation_error_dark",
            null
        ), true, false, false);
    }

    /// <summary>
    ///     Show popup asking whether to cancel the ride configuration.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public Task AskIfWantToCancelConfigurationAsync(bool hasChanges)
    {
        // The message text depends on whether the user has unsaved changes; confirming goes back
        // with the second flag set.
        return _popupNavigation.PushAsync(_genericPopupCreator.Create(
            async Task () => await _veldeRenNavigationService.GoBackAsync(null, true, false),
            LocalizationResourceManager.Instance["YesCancel"].ToString(),
            LocalizationResourceManager.Instance["No"].ToString(),
            LocalizationResourceManager.Instance["CancelConfiguration"].ToString(),
            hasChanges
                ? LocalizationResourceManager.Instance["AreYouSureToCancelConfigurationWithChanges"].ToString()
                : LocalizationResourceManager.Instance["AreYouSureToCancelConfiguration"].ToString(),
            "cancel_configuration_light",
            null,
            null,
            null,
            "cancel_configuration_dark",
            null));
    }
}
