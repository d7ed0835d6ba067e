/*
 * Declares queries and edits on the page navigation stack: current page and name, modal presence,
 * clearing, and removing one page.
 */
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace veldeRen.Navigation.Interfaces
{
	public interface INavigationStackService
	{
		bool NavigationStackContainsModal();
		void ClearNavigationStack();
		string GetCurrentPageName();
		IEnumerable<Page> GetNavigationStack();
		Page GetCurrentPage();
		void RemovePageFromStack(Page page);
	}
}
