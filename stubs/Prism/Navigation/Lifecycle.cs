// Stand-in for Prism.Navigation's lifecycle interfaces (IInitialize, IInitializeAsync,
// INavigationAware, IDestructible): the callbacks navigation makes on a page and its view model.
namespace Prism.Navigation;

/// <summary>Called once on a newly created page, before it is shown.</summary>
public interface IInitialize
{
    void Initialize(INavigationParameters parameters);
}

/// <summary>Awaited once on a newly created page after Initialize, before it is shown.</summary>
public interface IInitializeAsync
{
    Task InitializeAsync(INavigationParameters parameters);
}

/// <summary>Told when its page is left and when it becomes the current page (also on coming back).</summary>
public interface INavigationAware
{
    void OnNavigatedFrom(INavigationParameters parameters);

    void OnNavigatedTo(INavigationParameters parameters);
}

/// <summary>Called when its page leaves the navigation stack for good.</summary>
public interface IDestructible
{
    void Destroy();
}
