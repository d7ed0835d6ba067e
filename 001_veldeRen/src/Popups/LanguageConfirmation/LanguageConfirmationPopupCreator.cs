/*
 * Produces language confirmation popups for a chosen language. It passes the stored popup
 * navigation, language, page navigation and event services, together with that language, into a
 * new view model on each call.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.Common;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Prism.Events;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.LanguageConfirmation
{
    [ExcludeFromCodeCoverage]
    public class LanguageConfirmationPopupCreator : ILanguageConfirmationPopupCreator
    {
        private IETollPopupNavigationService _popupNavigation;
        private ILanguageService _languageService;
        private IETollNavigationService _navigationService;
        private IEventAggregator _eventAggregator;

		public LanguageConfirmationPopupCreator(IETollPopupNavigationService popupNavigation, ILanguageService languageService, IETollNavigationService navigationService, IEventAggregator eventAggregator)
		{
            _popupNavigation = popupNavigation;
            _languageService = languageService;
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
		}

        /// <summary>
        /// Each call binds a new view model, so the language is fixed per popup. That view model
        /// stores the language and applies its culture on confirm, or publishes a cancel event on
        /// close.
        /// </summary>
        public LanguageConfirmationPopup Create(Language language)
        {
            return new LanguageConfirmationPopup
            {
                BindingContext = new LanguageConfirmationPopupVM(_popupNavigation, _languageService, _navigationService, _eventAggregator, language)
            };
        }
	}
}
