// Stand-in for Prism.Ioc's RegisterForNavigation extensions (Prism.Maui): a page, and optionally its
// view model, registered under a navigation name.
using Prism.Navigation;

namespace Prism.Ioc;

public static class ContainerRegistryNavigationExtensions
{
    /// <summary>Registers the page under <paramref name="name"/>, or its type name when none is given.</summary>
    public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
        where TView : Page
        => Register(containerRegistry, typeof(TView), null, name);

    /// <summary>Registers the page and the view model that becomes its binding context.</summary>
    public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
        where TView : Page
        where TViewModel : class
        => Register(containerRegistry, typeof(TView), typeof(TViewModel), name);

    private static IContainerRegistry Register(IContainerRegistry containerRegistry, Type view, Type viewModel, string name)
    {
        if (containerRegistry is not ServiceCollectionContainer container)
        {
            throw new ArgumentException("Only the container made by UsePrism takes navigation registrations.", nameof(containerRegistry));
        }

        container.RegisterTransient(view);

        if (viewModel is not null)
        {
            container.RegisterTransient(viewModel);
        }

        container.NavigationRegistry.Register(string.IsNullOrEmpty(name) ? view.Name : name, view, viewModel);
        return containerRegistry;
    }
}
