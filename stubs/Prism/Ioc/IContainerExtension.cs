// Stand-in for Prism.Ioc.IContainerExtension (Prism.Core): the container as both registry and provider.
namespace Prism.Ioc;

public interface IContainerExtension : IContainerProvider, IContainerRegistry
{
}
