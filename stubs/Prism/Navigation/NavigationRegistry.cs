// Stand-in for Prism.Maui's navigation registry: navigation names mapped to page and view model types.
namespace Prism.Navigation;

internal sealed class NavigationRegistry
{
    private readonly Dictionary<string, (Type View, Type ViewModel)> _byName = new(StringComparer.Ordinal);

    public void Register(string name, Type view, Type viewModel) => _byName[name] = (view, viewModel);

    public bool TryGet(string name, out (Type View, Type ViewModel) registration) => _byName.TryGetValue(name, out registration);

    /// <summary>The name a page type was registered under (its type name if it wasn't).</summary>
    public string GetName(Type view)
        => _byName.FirstOrDefault(x => x.Value.View == view).Key ?? view.Name;
}
