/*
 * Builds a device ID association popup on request, giving each new popup a fresh view model as its
 * binding context, and that view model receives the three services captured at construction. The
 * creator holds no other state, so repeated Create calls yield independent popup and view model
 * pairs that share only those services.
 */
using veldeRen.Application.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.DeviceIdAssociation
{
    [ExcludeFromCodeCoverage]
    public class DeviceIdAssociationPopupCreator : IPopupCreator<DeviceIdAssociationPopup>
    {
        private IWebBrowserService _webBrowserService;
        private IAppSettingsService _appSettingsService;
        private IETollPopupNavigationService _popupNavigation;

        public DeviceIdAssociationPopupCreator(IWebBrowserService webBrowserService, IAppSettingsService appSettingsService, IETollPopupNavigationService popupNavigation)
        {
            _webBrowserService = webBrowserService;
            _appSettingsService = appSettingsService;
            _popupNavigation = popupNavigation;
        }

        public DeviceIdAssociationPopup Create()
        {
            return new DeviceIdAssociationPopup
            {
                BindingContext = new DeviceIdAssociationPopupVM(_webBrowserService, _appSettingsService, _popupNavigation),
            };
        }
    }
}
