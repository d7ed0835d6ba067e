// Stand-in for Mopups.Services.MopupService: the app's popup stack. A popup is shown over the
// current window: it joins the window's element tree (resources, theme), gets its appearing and
// disappearing calls, and nothing is drawn.
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Services;

public static class MopupService
{
    public static IPopupNavigation Instance { get; } = new PopupNavigation();

    private sealed class PopupNavigation : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                {
                    return _stack.ToList();
                }
            }
        }

        /// <summary>
        /// The animate flag is ignored and the returned task is already complete; the page gets
        /// only its appearing calls, while Mopups also plays the animation and draws the page over
        /// the platform window.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            ArgumentNullException.ThrowIfNull(page);

            lock (_stack)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The popup is already shown.");
                }

                _stack.Add(page);
            }

            page.Parent = (Element)Application.Current?.Windows.FirstOrDefault() ?? Application.Current;
            ((IPageController)page).SendAppearing();
            page.SendAppearingAnimationEnd();

            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;

            lock (_stack)
            {
                top = _stack.LastOrDefault();
            }

            if (top is null)
            {
                throw new InvalidOperationException("No popup is shown.");
            }

            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
            {
                await RemovePageAsync(page, animate);
            }
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            ArgumentNullException.ThrowIfNull(page);

            lock (_stack)
            {
                if (!_stack.Remove(page))
                {
                    throw new InvalidOperationException("The popup is not shown.");
                }
            }

            ((IPageController)page).SendDisappearing();
            page.Parent = null;

            return Task.CompletedTask;
        }
    }
}
