/*
 * Resolves services from the container exposed by Prism's ContainerLocator.Current at the moment
 * of each call.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Providers;
using Prism.Ioc;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class PrismDryIocProvider : IIocContainerProvider
{
    public T Resolve<T>() where T : class
        => ContainerLocator.Current.Resolve<T>();
}
