// Stand-in for Prism.Ioc.IContainerProviderExtensions (Prism.Core): the generic Resolve.
namespace Prism.Ioc;

public static class IContainerProviderExtensions
{
    public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
}
