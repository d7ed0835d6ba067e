using veldeRen.Domain.Enums;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using veldeRen.Domain.Enums.Common;

namespace veldeRen.Navigation.Interfaces
{
	/// <summary>
	/// Contract for page navigation that layers a loader, stack clearing and application-flow
	/// tracking over Prism navigation.
	/// </summary>
	public interface IETollNavigationService
	{
		/// <summary>
		/// The underlying Prism service; it is settable, so the implementation's target can be
		/// replaced at runtime.
		/// </summary>
		INavigationService NavigationService { get; set; }

		/// <summary>
		/// Navigates to the specified page.
		/// </summary>
		/// <param name="name">The name of the page to navigate to.</param>
		/// <param name="parameters">Optional navigation parameters.</param>
		/// <param name="addNavigationPage">Indicates whether to add a navigation page.</param>
		/// <param name="useModalNavigation">Indicates whether to use modal navigation.</param>
		/// <param name="useLoader">Indicates whether to use a loader.</param>
		/// <param name="clearNavigationStack">Indicates whether to clear the navigation stack.</param>
		/// <param name="applicationFlow">The application flow to follow.</param>
		/// <param name="clearApplicationFlow">Indicates whether to clear the application flow.</param>
		/// <returns>A task representing the asynchronous navigation operation.</returns>
		Task NavigateAsync(
			string name,
			INavigationParameters parameters = null,
			bool addNavigationPage = false,
			bool? useModalNavigation = false,
			bool useLoader = false,
			bool clearNavigationStack = false,
			ApplicationFlow? applicationFlow = null,
			bool clearApplicationFlow = false);

		/// <summary>
		/// Unlike NavigateAsync, this returns the Prism result, so callers can check whether going
		/// back succeeded.
		/// </summary>
		Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool clearApplicationFlow = false, bool useLoader = false);
		void GoToSystemSettings();
		Task GoBackToRoot(INavigationParameters parameters = null);
		/// <summary>
		/// Unlike GoBackAsync, this takes no flow or loader options.
		/// </summary>
		Task<INavigationResult> ForceGoBackAsync(INavigationParameters parameters = null);
		IReadOnlyList<Page> GetNavigationStack();
		/// <summary>
		/// The page name defaults to null here, while INavigation.GoBackToAsync requires a path.
		/// </summary>
		Task GoBackToAsync(string name = null, INavigationParameters parameters = null, bool clearApplicationFlow = false);

		/// <summary>
		/// Note the order: backButtonVisible comes before buttonFunc here but after it in
		/// IErrorNavigationService, so positional calls differ between the two.
		/// </summary>
		Task PerformErrorNavigation(
			string title,
			string description,
			string buttonText,
			ErrorType errorType = ErrorType.GENERAL_ERROR,
			bool backButtonVisible = true,
			Func<Task> buttonFunc = null,
			string icon = null,
			string darkThemeIcon = null,
			bool buttonVisible = true);
	}
}
