/*
 * Declares a minimal navigation contract using Prism parameters: navigate by path, go back one
 * step, return to the root, or go back to a named path.
 */
using Prism.Navigation;
using System.Threading.Tasks;

namespace veldeRen.Navigation.Interfaces
{
	public interface INavigation
	{
		Task NavigateAsync(string path, INavigationParameters navigationParameters = null, bool addNavigationPage = false, bool useModalNavigation = false);
		Task<INavigationResult> GoBackAsync(INavigationParameters navigationParameters = null);
		Task<INavigationResult> GoBackToRoot(INavigationParameters parameters = null);
		Task GoBackToAsync(string path, INavigationParameters parameters = null);
	}
}
