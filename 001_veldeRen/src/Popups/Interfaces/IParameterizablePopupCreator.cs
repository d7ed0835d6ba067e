/*
 * Declares a covariant factory that builds a PopupPage subtype from Prism NavigationParameters.
 */
using Prism.Navigation;
using Mopups.Pages;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Interfaces
{
	public interface IParameterizablePopupCreator<out T> where T : PopupPage
	{
		T Create(NavigationParameters parameters);
	}
}
