using System.Diagnostics.CodeAnalysis;
using Mopups.Interfaces;
using Mopups.Pages;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Popup navigation over Mopups; each open popup owns the system back button: it closes the
    /// popup, or does nothing when the popup must not be hidden by it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VeldeRenPopupNavigationService : IETollPopupNavigationService
    {
        private readonly IPopupNavigation _popupNavigation;
        private readonly IPageBehaviorService _pageBehaviorService;

        public VeldeRenPopupNavigationService(IPopupNavigation popupNavigation, IPageBehaviorService pageBehaviorService)
        {
            _popupNavigation = popupNavigation;
            _pageBehaviorService = pageBehaviorService;
        }

        public IReadOnlyList<PopupPage> PopupStack => _popupNavigation.PopupStack;

        /// <summary>
        /// A unique popup is not opened again while one of its type is open; removePreviousPopup
        /// takes away the popup on top before this one opens.
        /// </summary>
        public async Task PushAsync(PopupPage page, bool animate = true, bool hideOnAndroidBackButton = true, bool unique = false, bool removePreviousPopup = false)
        {
            if (unique && PopupStack.Any(popup => popup.GetType() == page.GetType()))
            {
                return;
            }

            if (removePreviousPopup && PopupStack.Count > 0)
            {
                await RemovePopupAsync(PopupStack[^1], animate);
            }

            Action backButtonAction = hideOnAndroidBackButton
                ? () => _ = RemovePopupAsync(page, animate)
                : () => { };
            _pageBehaviorService.AddSystemBackButtonAction(backButtonAction, page.GetHashCode());

            await _popupNavigation.PushAsync(page, animate);
        }

        public async Task PopAsync(bool animate = true)
        {
            if (PopupStack.Count == 0)
            {
                return;
            }

            _pageBehaviorService.ResetToPreviousBackButtonAction(PopupStack.Count - 1);
            await _popupNavigation.PopAsync(animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            _pageBehaviorService.RemoveAllPopupsActions();

            if (PopupStack.Count == 0)
            {
                return;
            }

            await _popupNavigation.PopAllAsync(animate);
        }

        public async Task RemovePopupAsync(PopupPage popup, bool animate = true)
        {
            int index = PopupStack.ToList().IndexOf(popup);
            if (index < 0)
            {
                return;
            }

            _pageBehaviorService.ResetToPreviousBackButtonAction(index);
            await _popupNavigation.RemovePageAsync(popup, animate);
        }
    }
}
