/*
 * Declares a factory building a LoadingPopup from text and image strings.
 */
using veldeRen.Popups.Loading;

namespace veldeRen.Popups.Interfaces
{
	public interface ILoadingPopupCreator
	{
		LoadingPopup Create(string loadingText, string loadingImage);
	}
}
