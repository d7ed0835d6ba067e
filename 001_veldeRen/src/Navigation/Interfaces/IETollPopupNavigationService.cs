using Mopups.Pages;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace veldeRen.Navigation.Interfaces
{
	// A popup navigation service that mimics the standard navigation actions with PushAsync, PopAsync etc.
	public interface IETollPopupNavigationService
	{
		// The popup navigation stack.
		IReadOnlyList<PopupPage> PopupStack { get; }

		// Pushes a popup page onto the stack asynchronously; removePreviousPopup first takes away the popup on top.
		Task PushAsync(PopupPage page, bool animate = true, bool hideOnAndroidBackButton = true, bool unique = false, bool removePreviousPopup = false);

		// Pops the top popup page from the stack asynchronously.
		Task PopAsync(bool animate = true);

		// Pops all popup pages from the stack asynchronously.
		Task PopAllAsync(bool animate = true);

		// Removes a specific popup page from the stack asynchronously.
		Task RemovePopupAsync(PopupPage popup, bool animate = true);
	}
}
