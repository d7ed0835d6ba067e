/*
 * Defines the view model behind the device ID association popup, whose single command closes the
 * popup and then opens the configured user manual page.
 */
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using Prism.Events;

namespace veldeRen.Popups.DeviceIdAssociation
{
    public class DeviceIdAssociationPopupVM : PopupBaseVM
    {
        public ApplicationCommand GoToUserManualCommand { get; }

        public DeviceIdAssociationPopupVM(IWebBrowserService webBrowserService, IAppSettingsService appSettingsService, IETollPopupNavigationService popupNavigation)
            : base(popupNavigation)
        {
            // The popup is popped before the browser opens, and the URL is read from settings each
            // time the command runs.
            GoToUserManualCommand = new ApplicationCommand(async () =>
            {
                await popupNavigation.PopAsync();
                // Open the user manual page
                await webBrowserService.OpenPageAsync(appSettingsService.GetConfigValue("USER_MANUAL_URL"));
            });
        }
    }
}
