// Stand-in for Prism.Navigation's navigation builder (Prism.Maui): a navigation path put together in code.
namespace Prism.Navigation;

public interface INavigationBuilder
{
    /// <summary>Adds a "NavigationPage" segment: the pages after it go inside a NavigationPage.</summary>
    INavigationBuilder AddNavigationPage();

    /// <summary>Adds a segment for the page registered as <typeparamref name="TView"/>.</summary>
    INavigationBuilder AddSegment<TView>() where TView : Page;

    Task<INavigationResult> NavigateAsync();
}

public static class NavigationBuilderExtensions
{
    public static INavigationBuilder CreateBuilder(this INavigationService navigationService)
        => new NavigationBuilder(navigationService);
}

internal sealed class NavigationBuilder : INavigationBuilder
{
    private readonly INavigationService _navigationService;
    private readonly List<string> _segments = new();

    public NavigationBuilder(INavigationService navigationService) => _navigationService = navigationService;

    public INavigationBuilder AddNavigationPage()
    {
        _segments.Add(PageNavigationService.NavigationPageSegment);
        return this;
    }

    public INavigationBuilder AddSegment<TView>() where TView : Page
    {
        var name = _navigationService is PageNavigationService pageNavigationService
            ? pageNavigationService.GetRegisteredName(typeof(TView))
            : typeof(TView).Name;

        _segments.Add(name);
        return this;
    }

    public Task<INavigationResult> NavigateAsync()
        => _navigationService.NavigateAsync(string.Join('/', _segments));
}
