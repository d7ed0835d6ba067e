/*
 * Thin wrapper over Prism's INavigationService. Each method substitutes an empty
 * NavigationParameters when none is given, so callers may pass null.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Navigation;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Plain page navigation over Prism's navigation service.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Navigation : Interfaces.INavigation
    {
        private readonly INavigationService _navigationService;

        public Navigation(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public async Task NavigateAsync(string path, INavigationParameters navigationParameters = null, bool addNavigationPage = false, bool useModalNavigation = false)
        {
            // With addNavigationPage the target is wrapped, e.g. "Home" becomes
            // "NavigationPage/Home"; useModalNavigation is passed on unchanged.
            await _navigationService.NavigateAsync(addNavigationPage ? $"NavigationPage/{path}" : path,
                navigationParameters ?? new NavigationParameters(), useModalNavigation);
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters navigationParameters = null) =>
            _navigationService.GoBackAsync(navigationParameters ?? new NavigationParameters());

        /// <summary>
        /// Pops every page above the root of the current stack.
        /// </summary>
        public Task<INavigationResult> GoBackToRoot(INavigationParameters parameters = null) =>
            _navigationService.GoBackToRootAsync(parameters ?? new NavigationParameters());

        /// <summary>
        /// Goes back to the page registered under path if it is in the stack.
        /// </summary>
        public Task GoBackToAsync(string path, INavigationParameters parameters = null) =>
            _navigationService.GoBackToAsync(path, parameters ?? new NavigationParameters());
    }
}
