/*
 * Builds the system-state popup: the constructor keeps the three injected services, and each
 * Create call pairs a new SystemStatePopup with a new SystemStatePopupVM built from them.
 */
using veldeRen.Navigation.Interfaces;

using veldeRen.Popups.Interfaces;
using veldeRen.Application.Contracts;

namespace veldeRen.Popups.SystemState;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class SystemStatePopupCreator : IPopupCreator<SystemStatePopup>
{
    private IETollPopupNavigationService _popupNavigation;
    private IWebBrowserService _webBrowserService;
    private IAppSettingsService _appSettingsService;

    public SystemStatePopupCreator(IETollPopupNavigationService popupNavigation,
        IWebBrowserService webBrowserService,
        IAppSettingsService appSettingsService)
    {
        _popupNavigation = popupNavigation;
        _webBrowserService = webBrowserService;
        _appSettingsService = appSettingsService;
    }

    /// <summary>
    /// The view model takes the services in browser, settings, navigation order, and nothing is
    /// reused between calls, so no state carries from one popup to the next.
    /// </summary>
    public SystemStatePopup Create() => new SystemStatePopup { BindingContext = new SystemStatePopupVM(_webBrowserService, _appSettingsService, _popupNavigation) };
}
