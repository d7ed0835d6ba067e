/*
 * Creates loading popups whose view model receives the stored popup navigation service plus the
 * text and image given to each Create call, so every popup shows its own pair.
 */
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Loading
{
    [ExcludeFromCodeCoverage]
    public class LoadingPopupCreator : ILoadingPopupCreator
    {
        private IETollPopupNavigationService _popupNavigation;

        public LoadingPopupCreator(IETollPopupNavigationService popupNavigation)
        {
            _popupNavigation = popupNavigation;
        }

        public LoadingPopup Create(string loadingText, string loadingImage)
        {
            return new LoadingPopup
            {
                BindingContext = new LoadingPopupVM(_popupNavigation, loadingText, loadingImage)
            };
        }
    }
}
