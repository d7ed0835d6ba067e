/*
 * Produces loading popup models that pair a localized message with an image asset name. The image
 * variant is chosen from the currently requested app theme.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;

namespace veldeRen.Helpers;

[ExcludeFromCodeCoverage]
public class LoadingPopupModelCreator : ILoadingPopupModelCreator
{
    private readonly IApplicationThemeService _applicationThemeService;

    public LoadingPopupModelCreator(IApplicationThemeService applicationThemeService)
    {
        _applicationThemeService = applicationThemeService;
    }
    
    /// <summary>
    /// Every read builds a new model and checks the theme at that moment, so the result follows
    /// theme changes. Light picks the _light asset, and any other theme value picks the _dark
    /// asset.
    /// </summary>
    public LoadingPopupModel DataIsBeingLoadedPopup => new()
    {
        Message = Resources.Localization.Localization.DataIsBeingLoaded,
        Image = _applicationThemeService.GetRequestedTheme() == ThemeOption.Light
            ? "data_is_being_loaded_light"
            : "data_is_being_loaded_dark"
    };
    
    public LoadingPopupModel VehicleActivationInProgressPopup => new()
    {
        Message = Resources.Localization.Localization.VehicleActivationInProgress,
        Image = _applicationThemeService.GetRequestedTheme() == ThemeOption.Light
            ? "vehicle_activation_in_progress_light"
            : "vehicle_activation_in_progress_dark"
    };
    
    /// <summary>
    /// Shares the vehicle activation image assets but uses its own localized message.
    /// </summary>
    public LoadingPopupModel DeviceActivationInProgressPopup => new()
    {
        Message = Resources.Localization.Localization.DeviceActivationInProgress,
        Image = _applicationThemeService.GetRequestedTheme() == ThemeOption.Light
            ? "vehicle_activation_in_progress_light"
            : "vehicle_activation_in_progress_dark"
    };
}
