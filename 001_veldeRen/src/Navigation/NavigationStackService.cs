using System.Diagnostics.CodeAnalysis;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Reads the window's page stack: the top modal page when one is open, else the pages of the
    /// root NavigationPage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NavigationStackService : INavigationStackService
    {
        private static Page WindowPage => Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Page;

        /// <summary>
        /// The page whose Navigation holds the pages now shown: the top modal page, else the window's root.
        /// </summary>
        private static Page CurrentContainer
        {
            get
            {
                Page root = WindowPage;
                IReadOnlyList<Page> modalStack = root?.Navigation.ModalStack;
                return modalStack is { Count: > 0 } ? modalStack[^1] : root;
            }
        }

        public bool NavigationStackContainsModal() => WindowPage?.Navigation.ModalStack.Count > 0;

        /// <summary>
        /// Leaves only the current page in its navigation stack.
        /// </summary>
        public void ClearNavigationStack()
        {
            if (CurrentContainer is not NavigationPage navigationPage)
            {
                return;
            }

            foreach (Page page in navigationPage.Navigation.NavigationStack.Take(navigationPage.Navigation.NavigationStack.Count - 1).ToList())
            {
                navigationPage.Navigation.RemovePage(page);
            }
        }

        public string GetCurrentPageName() => GetCurrentPage()?.GetType().Name;

        public IEnumerable<Page> GetNavigationStack() => CurrentContainer switch
        {
            NavigationPage navigationPage => navigationPage.Navigation.NavigationStack,
            null => Enumerable.Empty<Page>(),
            Page page => new[] { page }
        };

        public Page GetCurrentPage() => CurrentContainer is NavigationPage navigationPage ? navigationPage.CurrentPage : CurrentContainer;

        public void RemovePageFromStack(Page page)
        {
            if (CurrentContainer is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Contains(page))
            {
                navigationPage.Navigation.RemovePage(page);
            }
        }
    }
}
