// Stand-in for Prism.Navigation.INavigationService (Prism.Maui): navigation by registered name.
namespace Prism.Navigation;

public interface INavigationService
{
    /// <summary>
    /// Navigates along <paramref name="name"/>: segments separated by '/', each a registered name or
    /// "NavigationPage". A leading '/' is absolute: the new pages replace the window's whole stack.
    /// Otherwise the pages are pushed from the current page: onto its NavigationPage, or modally
    /// when there is none or <paramref name="useModalNavigation"/> is true. With no page yet,
    /// the first page becomes the window's page.
    /// </summary>
    Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

    /// <summary>Leaves the current page; the parameters reach the previous page's OnNavigatedTo.</summary>
    Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

    /// <summary>Pops the current NavigationPage down to its first page.</summary>
    Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);

    /// <summary>Pops the current NavigationPage down to the latest page registered under <paramref name="name"/>.</summary>
    Task<INavigationResult> GoBackToAsync(string name, INavigationParameters parameters = null);
}
