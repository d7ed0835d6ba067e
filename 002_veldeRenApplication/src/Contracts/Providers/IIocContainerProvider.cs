/*
 * Contract resolving an instance of a reference type T from the IoC container.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IIocContainerProvider
{
    T Resolve<T>() where T : class;
}
