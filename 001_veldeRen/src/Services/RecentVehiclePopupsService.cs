using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Localization;
using Components.MAUI.Settings;
using veldeRen.Application.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Services;

/// <summary>
///     Show different types of popups related to recent vehicle change.
/// </summary>
[ExcludeFromCodeCoverage]
public class RecentVehiclePopupsService : IRecentVehiclePopupsService
{
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly INavigationStackService _navigationStackService;
    private readonly IWebBrowserService _webBrowserService;
    private readonly IAppSettingsService _appSettingsService;
    /// <summary>
    /// Page names, matched by substring, on which vehicle-change popups may appear.
    /// </summary>
    private readonly List<string> _viewsToShowPopup;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RecentVehiclePopupsService" /> class.
    /// </summary>
    /// <param name="popupNavigation">
    ///     Represents the navigation operations with popups in the application. Navigation related to
    ///     <see cref="IGenericPopupCreator" />.
    /// </param>
    /// <param name="genericPopupCreator">
    ///     Preparing popup to use in the application - <see cref="IGenericPopupCreator" />.
    /// </param>
    public RecentVehiclePopupsService(IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        INavigationStackService navigationStackService,
        IWebBrowserService webBrowserService,
        IAppSettingsService appSettingsService)
    {
        _viewsToShowPopup =
        [
            "Home",
            "RideConfiguration"
        ];

        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _navigationStackService = navigationStackService;
        _webBrowserService = webBrowserService;
        _appSettingsService = appSettingsService;
    }

    /// <summary>
    ///     Show popup informing about recent vehicle change to null.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public async Task<bool> ShowRecentVehicleChangedToNullAsync()
    {
        // The return value tells the caller whether a popup was actually pushed, so it can react
        // when the current page suppresses it.
        bool shouldShow = ShouldShow();

        if (shouldShow)
        {
            await _popupNavigation.PushAsync(_genericPopupCreator.Create(
                null,
                LocalizationResourceManager.Instance["Understand"].ToString(),
                null,
                LocalizationResourceManager.Instance["VehicleNotAssigned"].ToString(),
                LocalizationResourceManager.Instance["UnableToStartRideBecauseVehicleRemoved"].ToString(),
                "missing_vehicles_light",
                "IKK",
                async () => await _webBrowserService.OpenPageAsync(_appSettingsService.GetConfigValue("ID_ASSOCIATION_URL"), false),
                null,
                "missing_vehicles_dark",
                null
            ));
        }

        return shouldShow;
    }

    /// <summary>
    ///     Show popup informing about recent vehicle change to other vehicle.
    /// </summary>
    /// <returns><see cref="Task" /></returns>
    public async Task<bool> ShowRecentVehicleChangedToOtherVehicleAsync()
    {
        bool shouldShow = ShouldShow();

        if (shouldShow)
        {
            await _popupNavigation.PushAsync(_genericPopupCreator.Create(
                null,
                LocalizationResourceManager.Instance["Understand"].ToString(),
                null,
                LocalizationResourceManager.Instance["RecentVehicleChangedToOtherHeader"].ToString(),
                LocalizationResourceManager.Instance["RecentVehicleChangedToOtherVehicle"].ToString(),
                "vehicle_changed_to_other_light",
                null,
                null,
                null,
                "vehicle_changed_to_other_dark",
                null
            ));
        }

        return shouldShow;
    }

    /// <summary>
    ///     Check if current view is one of the list of views that the popup should be shown on.
    /// </summary>
    /// <returns>True if should be shown, otherwise false</returns>
    private bool ShouldShow()
    {
        // Substring match, so any page whose name contains "Home" or "RideConfiguration"
        // qualifies, using the comparison type from the shared settings.
        string currentPage = _navigationStackService.GetCurrentPageName();

        return _viewsToShowPopup.Exists(view =>
            currentPage.Contains(view, Settings.StringComparisonType));
    }
}
