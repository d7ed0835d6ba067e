// Stand-in for Prism.Ioc.ContainerLocator (Prism.Core): the app's container for code that can't take it by injection.
namespace Prism.Ioc;

public static class ContainerLocator
{
    private static IContainerExtension _current;

    /// <summary>The container; set when the MauiApp is built (UsePrism), before any page is created.</summary>
    public static IContainerExtension Current => _current;

    public static IContainerProvider Container => _current;

    internal static void SetContainerExtension(IContainerExtension container) => _current = container;
}
