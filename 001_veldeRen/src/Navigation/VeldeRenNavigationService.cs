/*
 * Central page navigation built on Prism's INavigationService. Before navigating it may clear or
 * set the current application flow. It builds the target path from the stack options and can run
 * the navigation behind the loader of the time-consuming-operation service. Error navigation
 * reuses NavigateAsync with all parameters packed under fixed keys, and stack reads are delegated
 * to the navigation stack service.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Page navigation of the app: Prism navigation plus the loader, stack clearing and the current
    /// application flow.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VeldeRenNavigationService : IETollNavigationService
    {
        private const string ErrorPageName = "Error";

        private readonly ICurrentApplicationFlowService _currentApplicationFlowService;
        private readonly INavigationStackService _navigationStackService;
        private readonly ITimeConsumingOperationService _timeConsumingOperationService;

        public VeldeRenNavigationService(
            INavigationService navigationService,
            ICurrentApplicationFlowService currentApplicationFlowService,
            INavigationStackService navigationStackService,
            ITimeConsumingOperationService timeConsumingOperationService)
        {
            NavigationService = navigationService;
            _currentApplicationFlowService = currentApplicationFlowService;
            _navigationStackService = navigationStackService;
            _timeConsumingOperationService = timeConsumingOperationService;
        }

        /// <summary>
        /// Settable, so the Prism service it wraps can be swapped after construction.
        /// </summary>
        public INavigationService NavigationService { get; set; }

        /// <summary>
        /// Clearing the stack makes the page the new root, inside a NavigationPage so later pages
        /// can be pushed on it.
        /// </summary>
        public async Task NavigateAsync(
            string name,
            INavigationParameters parameters = null,
            bool addNavigationPage = false,
            bool? useModalNavigation = false,
            bool useLoader = false,
            bool clearNavigationStack = false,
            ApplicationFlow? applicationFlow = null,
            bool clearApplicationFlow = false)
        {
            // Clearing comes before setting, so passing both clearApplicationFlow and
            // applicationFlow leaves only the new flow.
            if (clearApplicationFlow)
            {
                _currentApplicationFlowService.Clear();
            }

            if (applicationFlow is { } flow)
            {
                _currentApplicationFlowService.Set(flow);
            }

            // clearNavigationStack wins over addNavigationPage; for "Home" the path becomes
            // "/NavigationPage/Home" (absolute, resetting the stack), otherwise
            // "NavigationPage/Home" or just "Home".
            string path = clearNavigationStack
                ? $"/NavigationPage/{name}"
                : addNavigationPage ? $"NavigationPage/{name}" : name;

            await PerformAsync(() => NavigationService.NavigateAsync(path, parameters ?? new NavigationParameters(), useModalNavigation), useLoader);
        }

        /// <summary>
        /// Unlike ForceGoBackAsync, this method can clear the flow and show the loader.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool clearApplicationFlow = false, bool useLoader = false)
        {
            if (clearApplicationFlow)
            {
                _currentApplicationFlowService.Clear();
            }

            INavigationResult result = null;
            // The result is captured in the closure because PerformAsync only takes a Func<Task>;
            // it stays null until the navigation delegate has run.
            await PerformAsync(async () => result = await NavigationService.GoBackAsync(parameters ?? new NavigationParameters()), useLoader);
            return result;
        }

        public void GoToSystemSettings() => AppInfo.Current.ShowSettingsUI();

        public Task GoBackToRoot(INavigationParameters parameters = null) =>
            NavigationService.GoBackToRootAsync(parameters ?? new NavigationParameters());

        /// <summary>
        /// Goes straight to Prism with no flow change and no loader.
        /// </summary>
        public Task<INavigationResult> ForceGoBackAsync(INavigationParameters parameters = null) =>
            NavigationService.GoBackAsync(parameters ?? new NavigationParameters());

        /// <summary>
        /// Copied into a list so callers hold a snapshot that later navigation does not change.
        /// </summary>
        public IReadOnlyList<Page> GetNavigationStack() => _navigationStackService.GetNavigationStack().ToList();

        /// <summary>
        /// Without a name it goes back one page.
        /// </summary>
        public async Task GoBackToAsync(string name = null, INavigationParameters parameters = null, bool clearApplicationFlow = false)
        {
            if (clearApplicationFlow)
            {
                _currentApplicationFlowService.Clear();
            }

            // Neither this path nor the named one uses the loader.
            if (name is null)
            {
                await NavigationService.GoBackAsync(parameters ?? new NavigationParameters());
                return;
            }

            await NavigationService.GoBackToAsync(name, parameters ?? new NavigationParameters());
        }

        public Task PerformErrorNavigation(
            string title,
            string description,
            string buttonText,
            ErrorType errorType = ErrorType.GENERAL_ERROR,
            bool backButtonVisible = true,
            Func<Task> buttonFunc = null,
            string icon = null,
            string darkThemeIcon = null,
            bool buttonVisible = true)
        {
            // Each argument travels under a fixed key, including the button callback delegate
            // itself.
            var parameters = new NavigationParameters
            {
                { "Title", title },
                { "Description", description },
                { "ButtonText", buttonText },
                { "ErrorType", errorType },
                { "BackButtonVisible", backButtonVisible },
                { "ButtonFunc", buttonFunc },
                { "Icon", icon },
                { "DarkThemeIcon", darkThemeIcon },
                { "ButtonVisible", buttonVisible }
            };

            // Goes through NavigateAsync with its defaults: no loader, no stack clearing and no
            // change to the application flow.
            return NavigateAsync(ErrorPageName, parameters);
        }

        /// <summary>
        /// Awaits the navigation either directly or wrapped by the loader service, so callers of
        /// both paths resume only after it ends.
        /// </summary>
        private async Task PerformAsync(Func<Task> navigation, bool useLoader)
        {
            if (useLoader)
            {
                await _timeConsumingOperationService.PerformWithLoader(navigation);
                return;
            }

            await navigation();
        }
    }
}
