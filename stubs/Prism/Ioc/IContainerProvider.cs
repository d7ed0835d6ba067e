// Stand-in for Prism.Ioc.IContainerProvider (Prism.Core): resolves registered types.
namespace Prism.Ioc;

public interface IContainerProvider
{
    /// <summary>Resolves an instance of the type; throws <see cref="ContainerResolutionException"/> when it can't.</summary>
    object Resolve(Type type);
}
