/*
 * Forwards error-page requests to the app's navigation service, which packs the arguments into
 * page parameters and navigates.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Shows the error page through the app's page navigation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorNavigationService : IErrorNavigationService
    {
        private readonly IETollNavigationService _veldeRenNavigationService;

        public ErrorNavigationService(IETollNavigationService veldeRenNavigationService)
        {
            _veldeRenNavigationService = veldeRenNavigationService;
        }

        /// <summary>
        /// The defaults give a general error with both the back and the main button visible.
        /// backButtonVisible and buttonFunc come in the opposite order to this method's own
        /// parameters, so they are passed in the target's order.
        /// </summary>
        public Task PerformErrorNavigationAsync(
            string title,
            string description,
            string buttonText,
            ErrorType errorType = ErrorType.GENERAL_ERROR,
            Func<Task> buttonFunc = null,
            bool backButtonVisible = true,
            string icon = null,
            string darkThemeIcon = null,
            bool buttonVisible = true) =>
            _veldeRenNavigationService.PerformErrorNavigation(title, description, buttonText, errorType,
                backButtonVisible, buttonFunc, icon, darkThemeIcon, buttonVisible);
    }
}
