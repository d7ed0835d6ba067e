// Stand-in for Prism.Navigation.PageNavigationService (Prism.Maui): creates pages and their view
// models by registered name, puts them in the window (window page, NavigationPage stack or modal
// stack, through MAUI's own navigation, which works without platform handlers) and makes the
// lifecycle callbacks: Initialize -> InitializeAsync -> (page shown) -> OnNavigatedFrom (old page)
// -> OnNavigatedTo (new page); Destroy on pages that leave for good. A page popped from its
// NavigationPage by MAUI itself (a page's Navigation.PopAsync, the system's back) gets the same
// calls as GoBackAsync, as Prism's NavigationPage behaviour makes them.
using System.Diagnostics;
using Prism.Ioc;

namespace Prism.Navigation;

internal sealed class PageNavigationService : INavigationService
{
    internal const string NavigationPageSegment = nameof(NavigationPage);

    private readonly ServiceCollectionContainer _container;
    private readonly PrismWindowManager _windowManager;
    private bool _popping;

    public PageNavigationService(ServiceCollectionContainer container, PrismWindowManager windowManager)
    {
        _container = container;
        _windowManager = windowManager;
    }

    internal string GetRegisteredName(Type view) => _container.NavigationRegistry.GetName(view);

    /// <summary>
    /// Unlike Prism, neither this nor the go-back methods ask a page or view model through
    /// IConfirmNavigation's CanNavigate first, so a navigation here is never refused or cancelled.
    /// </summary>
    public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
    {
        // The caller's parameters reach the callbacks as they are; Prism also records in them
        // whether the navigation is new or back, which this stub does not.
        parameters ??= new NavigationParameters();

        try
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new NavigationException("No page name was given.");
            }

            // Each segment is used whole as a registered name: a segment carrying a query string
            // ("?key=value") is not split into parameters as Prism does, so its lookup fails.
            var segments = name.Split('/', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            if (segments.Length == 0)
            {
                throw new NavigationException($"'{name}' names no page.");
            }

            var window = _windowManager.GetWindow();

            if (name.TrimStart().StartsWith('/'))
            {
                await NavigateAbsoluteAsync(window, segments, parameters, animated);
            }
            else
            {
                await NavigateRelativeAsync(window, segments, parameters, useModalNavigation, animated);
            }

            return NavigationResult.Succeeded;
        }
        catch (Exception ex)
        {
            return Failed($"NavigateAsync('{name}')", ex);
        }
    }

    public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
    {
        parameters ??= new NavigationParameters();

        try
        {
            var window = _windowManager.GetWindow();
            var top = TopPage(window);
            Page leaving;

            if (useModalNavigation != true && top is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                leaving = navigationPage.CurrentPage;
                await PopAsync(() => navigationPage.PopAsync(animated));
            }
            else if (window.Navigation.ModalStack.Count > 0)
            {
                leaving = top;
                await window.Navigation.PopModalAsync(animated);
            }
            else
            {
                throw new NavigationException("There is no page to go back to.");
            }

            CallNavigatedFrom(Leaf(leaving), parameters);
            CallNavigatedTo(Leaf(TopPage(window)), parameters);
            DestroyPage(leaving);

            return NavigationResult.Succeeded;
        }
        catch (Exception ex)
        {
            return Failed("GoBackAsync", ex);
        }
    }

    public async Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
    {
        parameters ??= new NavigationParameters();

        try
        {
            var window = _windowManager.GetWindow();

            if (TopPage(window) is not NavigationPage navigationPage)
            {
                throw new NavigationException("The current page is not inside a NavigationPage.");
            }

            var stack = navigationPage.Navigation.NavigationStack;

            if (stack.Count > 1)
            {
                var leaving = navigationPage.CurrentPage;
                var removed = stack.Skip(1).ToList();

                await PopAsync(() => navigationPage.PopToRootAsync(false));

                CallNavigatedFrom(leaving, parameters);
                CallNavigatedTo(navigationPage.CurrentPage, parameters);
                removed.ForEach(DestroyPage);
            }

            return NavigationResult.Succeeded;
        }
        catch (Exception ex)
        {
            return Failed("GoBackToRootAsync", ex);
        }
    }

    public async Task<INavigationResult> GoBackToAsync(string name, INavigationParameters parameters = null)
    {
        parameters ??= new NavigationParameters();

        try
        {
            if (!_container.NavigationRegistry.TryGet(name ?? string.Empty, out var registration))
            {
                throw new NavigationException($"No page is registered for navigation under the name '{name}'.");
            }

            var window = _windowManager.GetWindow();
            var leaving = Leaf(TopPage(window));

            // Looks from the top container (last modal) down to the window's page for the latest
            // page of that type below the current one.
            var containers = window.Navigation.ModalStack.Reverse().Append(window.Page).Where(x => x is not null).ToList();

            for (var level = 0; level < containers.Count; level++)
            {
                var container = containers[level];
                var stack = container is NavigationPage navigationPage
                    ? navigationPage.Navigation.NavigationStack.ToList()
                    : new List<Page> { container };

                var index = stack.FindLastIndex(page => page.GetType() == registration.View && page != leaving);

                if (index < 0)
                {
                    continue;
                }

                var removed = new List<Page>();

                for (var i = 0; i < level; i++)
                {
                    removed.Add(window.Navigation.ModalStack[^1]);
                    await window.Navigation.PopModalAsync(false);
                }

                if (container is NavigationPage target && index < stack.Count - 1)
                {
                    var above = stack.Skip(index + 1).ToList();

                    foreach (var page in above.Take(above.Count - 1))
                    {
                        target.Navigation.RemovePage(page);
                    }

                    await PopAsync(() => target.PopAsync(false));
                    removed.AddRange(above);
                }

                CallNavigatedFrom(leaving, parameters);
                CallNavigatedTo(stack[index], parameters);
                removed.ForEach(DestroyPage);

                return NavigationResult.Succeeded;
            }

            throw new NavigationException($"No '{name}' page is on the navigation stack.");
        }
        catch (Exception ex)
        {
            return Failed($"GoBackToAsync('{name}')", ex);
        }
    }

    private async Task NavigateAbsoluteAsync(Window window, string[] segments, INavigationParameters parameters, bool animated)
    {
        var leaving = Leaf(TopPage(window));
        var oldPages = window.Navigation.ModalStack.Prepend(window.Page).Where(x => x is not null).ToList();

        var next = 0;
        Page root;
        Page arriving;

        if (segments[0] == NavigationPageSegment)
        {
            if (segments.Length < 2)
            {
                throw new NavigationException("'NavigationPage' must be followed by a page.");
            }

            arriving = await CreatePageAsync(segments[1], parameters);
            root = CreateNavigationPage(arriving);
            next = 2;
        }
        else
        {
            arriving = await CreatePageAsync(segments[0], parameters);
            root = arriving;
            next = 1;
        }

        window.Page = root;

        while (window.Navigation.ModalStack.Count > 0)
        {
            await window.Navigation.PopModalAsync(false);
        }

        CallNavigatedFrom(leaving, parameters);
        CallNavigatedTo(arriving, parameters);
        oldPages.ForEach(DestroyPage);

        if (next < segments.Length)
        {
            await NavigateRelativeAsync(window, segments[next..], parameters, null, animated);
        }
    }

    private async Task NavigateRelativeAsync(Window window, string[] segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        for (var i = 0; i < segments.Length; i++)
        {
            if (segments[i] != NavigationPageSegment)
            {
                var page = await CreatePageAsync(segments[i], parameters);
                await ShowAsync(window, page, page, parameters, useModalNavigation, animated);
                continue;
            }

            if (i + 1 >= segments.Length)
            {
                throw new NavigationException("'NavigationPage' must be followed by a page.");
            }

            // Not modal and already inside a NavigationPage: the next page goes onto that one.
            if (useModalNavigation == false && TopPage(window) is NavigationPage)
            {
                continue;
            }

            var first = await CreatePageAsync(segments[++i], parameters);
            await ShowAsync(window, CreateNavigationPage(first), first, parameters, true, animated);
        }
    }

    private static async Task ShowAsync(Window window, Page page, Page arriving, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var top = TopPage(window);
        var leaving = Leaf(top);

        if (top is null)
        {
            window.Page = page;
        }
        else if (useModalNavigation != true && top is NavigationPage navigationPage && page is not NavigationPage)
        {
            await navigationPage.PushAsync(page, animated);
        }
        else
        {
            await window.Navigation.PushModalAsync(page, animated);
        }

        CallNavigatedFrom(leaving, parameters);
        CallNavigatedTo(arriving, parameters);
    }

    private async Task<Page> CreatePageAsync(string name, INavigationParameters parameters)
    {
        if (!_container.NavigationRegistry.TryGet(name, out var registration))
        {
            throw new NavigationException($"No page is registered for navigation under the name '{name}'.");
        }

        var page = (Page)_container.Resolve(registration.View);

        // A page that set its own view model (taken by its constructor) keeps it.
        if (registration.ViewModel is not null && page.BindingContext is null)
        {
            page.BindingContext = _container.Resolve(registration.ViewModel);
        }

        foreach (var target in Targets(page))
        {
            (target as IInitialize)?.Initialize(parameters);
        }

        foreach (var target in Targets(page))
        {
            if (target is IInitializeAsync initializeAsync)
            {
                await initializeAsync.InitializeAsync(parameters);
            }
        }

        return page;
    }

    /// <summary>
    /// The NavigationPage here is always a plain new one, not resolved from the container as Prism
    /// resolves a "NavigationPage" segment, so a registered NavigationPage subclass is not used.
    /// </summary>
    private NavigationPage CreateNavigationPage(Page first)
    {
        var navigationPage = new NavigationPage(first);
        Page poppedOutside = null;

        // Without a platform handler MAUI raises no Popped: a pop is the current page leaving the
        // stack, and the calls follow once the page below has become the current one.
        navigationPage.ChildRemoved += (_, e) =>
            poppedOutside = !_popping && e.Element == navigationPage.CurrentPage ? (Page)e.Element : null;
        navigationPage.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName != nameof(NavigationPage.CurrentPage) || poppedOutside is not { } leaving)
            {
                return;
            }

            poppedOutside = null;
            var parameters = new NavigationParameters();
            CallNavigatedFrom(leaving, parameters);
            CallNavigatedTo(navigationPage.CurrentPage, parameters);
            DestroyPage(leaving);
        };

        return navigationPage;
    }

    /// <summary>A pop this service makes itself; its own calls follow it.</summary>
    private async Task PopAsync(Func<Task> pop)
    {
        _popping = true;

        try
        {
            await pop();
        }
        finally
        {
            _popping = false;
        }
    }

    private static Page TopPage(Window window)
        => window.Navigation.ModalStack.LastOrDefault() ?? window.Page;

    /// <summary>
    /// Only a NavigationPage is looked into; Prism also goes on to the current page of a TabbedPage
    /// or the detail of a FlyoutPage, so those children get no callbacks here.
    /// </summary>
    private static Page Leaf(Page page)
        => page is NavigationPage navigationPage ? Leaf(navigationPage.CurrentPage) : page;

    private static IEnumerable<object> Targets(Page page)
    {
        if (page is null)
        {
            yield break;
        }

        yield return page;

        if (page.BindingContext is { } viewModel && !ReferenceEquals(viewModel, page))
        {
            yield return viewModel;
        }
    }

    private static void CallNavigatedFrom(Page page, INavigationParameters parameters)
    {
        foreach (var target in Targets(page))
        {
            (target as INavigationAware)?.OnNavigatedFrom(parameters);
        }
    }

    private static void CallNavigatedTo(Page page, INavigationParameters parameters)
    {
        foreach (var target in Targets(page))
        {
            (target as INavigationAware)?.OnNavigatedTo(parameters);
        }
    }

    private static void DestroyPage(Page page)
    {
        if (page is NavigationPage navigationPage)
        {
            navigationPage.Navigation.NavigationStack.ToList().ForEach(DestroyPage);
            return;
        }

        foreach (var target in Targets(page))
        {
            (target as IDestructible)?.Destroy();
        }
    }

    private static NavigationResult Failed(string operation, Exception exception)
    {
        Trace.WriteLine($"Prism navigation {operation} failed: {exception}");
        return new NavigationResult(exception);
    }
}
