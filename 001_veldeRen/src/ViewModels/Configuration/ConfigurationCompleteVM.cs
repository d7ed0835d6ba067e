/*
 * Drives the final configuration screen, where the user either continues straight to Home or opens
 * an external device-ID association page. Both association commands go through
 * OpenAssociationPageAsync, which raises a flag before opening the page. When the app later
 * returns to the foreground with that flag set, the background-status handler finishes setup: it
 * clears the flag, updates the first-run settings, sends a status update and navigates Home. The
 * continue command does the same settings update and navigation directly, without the status call.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups;
using veldeRen.Popups.Interfaces;
using veldeRen.Services.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Configuration
{
    public class ConfigurationCompleteVM : VeldeRenBindableBase
    {
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;

        private readonly IWebBrowserService _webBrowserService;
        private readonly IETollNavigationService _navigationService;
        private readonly ISettings _settings;
        private readonly IPageBehaviorService _pageBehaviorService;

        /// <summary>
        /// Set when an association page is opened and cleared on the next return to the foreground,
        /// so the foreground path finishes setup at most once for each page opened.
        /// </summary>
        private bool _associationActionPerformed;

        public ApplicationCommand ShowAdditionalInfoCommand { get; }
        public ApplicationCommand ContinueWithoutAssociationCommand { get; }
        public ApplicationCommand AssociateIdWithSentCommand { get; }
        public ApplicationCommand AssociateIdCommand { get; }


        public ConfigurationCompleteVM(
            IWebBrowserService webBrowserService, 
            IAppSettingsService appSettingsService, 
            IETollNavigationService navigationService,
            IBackendCommunicationHelper backendCommunicationHelper,
            [NotNull] IBackgroundStatusProvider backgroundStatusProvider, 
            ISettings settings,
            IETollPopupNavigationService popupNavigation,
            IPopupCreator<DeviceIdAssociationPopup> deviceIdAssociationPopupCreator,
            IPageBehaviorService pageBehaviorService)
        {
            _backendCommunicationHelper = backendCommunicationHelper;
            _settings = settings;
            _pageBehaviorService = pageBehaviorService;

            _webBrowserService = webBrowserService;
            _navigationService = navigationService;

            ShowAdditionalInfoCommand = new(
                async () =>
                    await popupNavigation.PushAsync(deviceIdAssociationPopupCreator.Create()));

            ContinueWithoutAssociationCommand = new(async () =>
            {
                UnsetIsFirstRunAndClearLocalData();
                await navigationService.NavigateAsync("Home", null, false, false, false, true, null, false);
            });

            // The two association commands differ only in which configuration key supplies the
            // URL.
            AssociateIdWithSentCommand = new(async () =>
                await OpenAssociationPageAsync(appSettingsService.GetConfigValue("SENT_ID_ASSOCIATION_URL")));

            AssociateIdCommand = new(async () =>
                await OpenAssociationPageAsync(appSettingsService.GetConfigValue("ID_ASSOCIATION_URL")));

            // The handler ignores every change until an association page has been opened.
            backgroundStatusProvider.IsRunningInBackgroundChanged += BackgroundStatusProviderOnIsRunningInBackgroundChanged;
        }

        public void BackgroundStatusProviderOnIsRunningInBackgroundChanged(object sender, bool appInBackground)
        {
            // Returns unless the app has just come to the foreground after an association page was
            // opened; going to the background, or any change before a page was opened, does
            // nothing.
            if (appInBackground || !_associationActionPerformed)
            {
                return;
            }

            // Cleared before the follow-up steps so a later foreground change does not repeat
            // them.
            _associationActionPerformed = false;

            UnsetIsFirstRunAndClearLocalData();
            _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true, true, false, false);
            _navigationService.NavigateAsync("Home", null, false, false, false, true, null, false);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Registers an empty action as this page's custom back-button handler while the page
            // is shown; OnNavigatedFrom removes it again.
            _pageBehaviorService.InsertPageCustomBackButtonAction(() => { });

            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _pageBehaviorService.RemovePageCustomBackButtonAction();

            base.OnNavigatedFrom(parameters);
        }

        private async Task OpenAssociationPageAsync(string url)
        {
            _associationActionPerformed = true;

            // The second argument is true only when running on iOS.
            await _webBrowserService.OpenPageAsync(url, Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS);
        }

        /// <summary>
        /// Shared by the continue command and the foreground handler: marks first run as done and
        /// the app as launched, and clears the stored ride-coordinator configuration by setting it
        /// to null.
        /// </summary>
        private void UnsetIsFirstRunAndClearLocalData()
        {
            _settings.IsFirstRun = false;
            _settings.Launched = true;
            _settings.RideCoordinatorConfiguration = null;
        }
    }
}
