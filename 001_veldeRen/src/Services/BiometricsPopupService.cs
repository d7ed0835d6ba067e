/*
 * Shows a localized popup telling the user that biometrics are blocked or not configured. The
 * generic creator builds it from a confirm action that opens the app's system settings, localized
 * button, title and description texts, and a "biometrics" argument. The popup navigation service
 * then pushes it.
 */
using Components.MAUI.Localization;
using veldeRen.Application.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Services;

public class BiometricsPopupService : IBiometricsPopupService
{
    private IETollPopupNavigationService _popupNavigation;
    private IGenericPopupCreator _genericPopupCreator;
    private IDeviceSettingsService _deviceSettingsService;

    public BiometricsPopupService(IETollPopupNavigationService popupNavigation, IGenericPopupCreator genericPopupCreator, IDeviceSettingsService deviceSettingsService)
    {
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _deviceSettingsService = deviceSettingsService;
    }

    public async Task ShowBiometricsBlockedOrNotConfiguredAsync()
    {
        // The confirm action opens settings synchronously and returns an already completed task.
        await _popupNavigation.PushAsync(_genericPopupCreator.Create(() =>
        {
            _deviceSettingsService.OpenAppSettings();
            return Task.CompletedTask;
        }, LocalizationResourceManager.Instance["GoToSettings"].ToString(), LocalizationResourceManager.Instance["Close"].ToString(),
        LocalizationResourceManager.Instance["BiometricsBlockedOrNotConfiguredTitle"].ToString(), 
        LocalizationResourceManager.Instance["BiometricsBlockedOrNotConfiguredDescrption"].ToString(), "biometrics"));
    }
}
