/*
 * Declares a covariant, parameterless factory for a PopupPage subtype.
 */
using Mopups.Pages;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Interfaces
{
	public interface IPopupCreator<out T> where T : PopupPage
	{
		T Create();
	}
}
