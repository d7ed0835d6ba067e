using Components.MAUI.Localization;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Customs;
using veldeRen.Domain.Models.Common;
using veldeRen.Events.Popups.LanguageConfirmation;
using veldeRen.Navigation.Interfaces;
using Prism.Events;
using System.Globalization;

namespace veldeRen.Popups.LanguageConfirmation
{
	public class LanguageConfirmationPopupVM : PopupBaseVM
	{
		private readonly ILanguageService _languageService;
		public ApplicationCommand ConfirmLanguageCommand { get; }
		private readonly IETollNavigationService _veldeRenNavigationService;
		private readonly IETollPopupNavigationService _popupNavigation;

		public LanguageConfirmationPopupVM(IETollPopupNavigationService popupNavigation, ILanguageService languageService, IETollNavigationService veldeRenNavigationService, IEventAggregator eventAggregator, Language language) : base(popupNavigation)
		{
            _popupNavigation = popupNavigation;
			_languageService = languageService;
			_veldeRenNavigationService = veldeRenNavigationService;

			// The language is captured at construction, so this popup can only ever confirm the
			// language it was created for.
			ConfirmLanguageCommand = new ApplicationCommand(async () => await ConfirmLanguageAsync(language));
			// Cancelling publishes the event before closing, so listeners can react while the
			// popup is still on the stack.
			CloseCommand = new ApplicationCommand(async () =>
			{
				eventAggregator.GetEvent<LanguageConfirmationCancelEvent>().Publish();
				await popupNavigation.PopAsync(true);
			});
		}

		/// <summary>
		/// The order matters: the language is stored and the culture applied before the popup
		/// closes, then the page behind it is left. The popup must be popped
		/// first so GoBackAsync acts on the page, not the popup.
		/// </summary>
		private async Task ConfirmLanguageAsync(Language language)
		{
			_languageService.SelectedLanguage = language;
			LocalizationResourceManager.Instance.SetCulture(new CultureInfo(language.Code));
			await _popupNavigation.PopAsync(true);
			// At startup the language page is the root of a fresh stack, with nothing to go back
			// to: startup runs again with the chosen language instead.
			if (_veldeRenNavigationService.GetNavigationStack().Count > 1)
				await _veldeRenNavigationService.GoBackAsync(null);
			else
				await _veldeRenNavigationService.NavigateAsync("StartupActions", clearNavigationStack: true);
		}
	}
}
