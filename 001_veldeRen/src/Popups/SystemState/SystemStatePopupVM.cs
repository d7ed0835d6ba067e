/*
 * View model for the system-state popup, offering one command that opens the user manual in a web
 * browser.
 */
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.SystemState;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class SystemStatePopupVM : PopupBaseVM
{
    public ApplicationCommand GoToUserManualCommand { get; }

    /// <summary>
    /// The setting is looked up inside the lambda, so the address is read each time the command
    /// runs.
    /// </summary>
    public SystemStatePopupVM(IWebBrowserService webBrowserService, IAppSettingsService appSettingsService, IETollPopupNavigationService popupNavigation)
        : base(popupNavigation)
    {
        // The manual's address comes from the USER_MANUAL_URL setting.
        GoToUserManualCommand = new ApplicationCommand(async () =>
            await webBrowserService.OpenPageAsync(appSettingsService.GetConfigValue("USER_MANUAL_URL")));
    }
}
