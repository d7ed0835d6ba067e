/*
 * Opens the app's store page by reading the Android store address from settings and passing it to
 * the MAUI launcher, whose boolean result is ignored.
 */
using veldeRen.Application.Contracts;
using Microsoft.Maui.ApplicationModel;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class ApplicationStoreService : IApplicationStoreService
{
    private IAppSettingsService _appSettingsService;

    public ApplicationStoreService(IAppSettingsService appSettingsService)
    {
        _appSettingsService = appSettingsService;
    }

    public async Task OpenAppInStoreAsync()
    {
        await Launcher.TryOpenAsync(_appSettingsService.GetConfigValue("APPLICATION_STORE_URIS:ANDROID"));
    }
}
