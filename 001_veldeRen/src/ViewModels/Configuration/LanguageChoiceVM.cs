/*
 * Backs a language picker: it loads the available languages once at construction, preselects the
 * service's current language on initialization, and asks for confirmation through a popup whenever
 * a language is chosen. SelectedLanguage keeps the value it replaces in PreviousSelectedLanguage.
 * If the popup is cancelled, the selection is set back to that previous value, and
 * IsPreviousSelectedLanguageSelecting makes the next SetLanguageCommand run return without showing
 * another popup.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Common;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups;
using veldeRen.Popups.Interfaces;
using Microsoft.Maui.Devices;
using Prism.Navigation;
using System.Collections.ObjectModel;

namespace veldeRen.ViewModels.Configuration
{
    public class LanguageChoiceVM : VeldeRenBindableBase
    {
        private ILanguageService _languageService;
        private IETollPopupNavigationService _popupNavigation;
        private ILanguageConfirmationPopupCreator _languageConfirmationPopupCreator;
        private ObservableCollection<Language> _languages;
        private bool _backButtonVisible;

        public LanguageChoiceVM(ILanguageService languageService, ICurrentApplicationFlowService currentApplicationFlowService,
                                IETollPopupNavigationService popupNavigation, ILanguageConfirmationPopupCreator languageConfirmationPopupCreator)
        {
            _languageService = languageService;
            _popupNavigation = popupNavigation;
            _languageConfirmationPopupCreator = languageConfirmationPopupCreator;


            // Blocks on the asynchronous call's Result so the list is filled before the
            // constructor returns.
            _languages = new ObservableCollection<Language>(_languageService.GetAvailableLanguagesAsync().Result);
            // The back button is shown only when the current application flow is Settings.
            _backButtonVisible = currentApplicationFlowService.Get() == ApplicationFlow.Settings;
        }

        public ApplicationCommand<Language> SetLanguageCommand
            => new(async language =>
            {
                // Consumes the flag set by a cancelled popup: one run is skipped and the flag is
                // reset, so the run after it shows a popup again.
                if (IsPreviousSelectedLanguageSelecting)
                {
                    IsPreviousSelectedLanguageSelecting = false;
                    return;
                }

                var languageConfirmationPopup = _languageConfirmationPopupCreator.Create(language);

                // The cancel handler is attached only when the device platform is known; otherwise
                // cancelling leaves the selection as it is.
                if (DeviceInfo.Platform != DevicePlatform.Unknown)
                {
                    languageConfirmationPopup.CancelRequested += (_, _) =>
                    {
                        // With no previous language the flag stays false, so SelectedLanguage
                        // becomes null and the next command run goes on to show a popup.
                        if (PreviousSelectedLanguage is not null)
                        {
                            IsPreviousSelectedLanguageSelecting = true;
                        }

                        SelectedLanguage = PreviousSelectedLanguage;
                    };
                }

                await _popupNavigation.PushAsync(languageConfirmationPopup);
            });

        public bool IsPreviousSelectedLanguageSelecting { get; set; }

        public ObservableCollection<Language> Languages
        {
            get => _languages;
            init => SetProperty(ref _languages, value);
        }

        public Language SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                // Saves the outgoing value before storing the new one; for example, with A
                // selected, assigning B makes Previous A, and a cancel that assigns Previous back
                // leaves A selected and B previous.
                PreviousSelectedLanguage = _selectedLanguage;
                SetProperty(ref _selectedLanguage, value);
            }
        }
        private Language _selectedLanguage;

        public Language PreviousSelectedLanguage
        {
            get => _previousSelectedLanguage;
            set => SetProperty(ref _previousSelectedLanguage, value);
        }
        private Language _previousSelectedLanguage;

        public bool BackButtonVisible
        {
            get => _backButtonVisible;
            set => SetProperty(ref _backButtonVisible, value);
        }

        public override Task InitializeAsync(INavigationParameters parameters)
        {
            // Assigning through the setter also moves the prior selection, null if nothing was
            // selected yet, into PreviousSelectedLanguage.
            SelectedLanguage = _languageService.SelectedLanguage;

            return base.InitializeAsync(parameters);
        }
    }
}
