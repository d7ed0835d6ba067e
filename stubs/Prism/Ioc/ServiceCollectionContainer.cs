// Stand-in for Prism's container extension (Prism.DryIoc.Maui): here the container is
// Microsoft.Extensions.DependencyInjection, so the app's IServiceCollection registrations and
// Prism's own registrations resolve from one provider.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Prism.Navigation;

namespace Prism.Ioc;

internal sealed class ServiceCollectionContainer : IContainerExtension
{
    private IServiceCollection _services;
    private IServiceProvider _provider;

    public ServiceCollectionContainer(IServiceCollection services)
    {
        _services = services;
    }

    internal NavigationRegistry NavigationRegistry { get; } = new();

    internal void UseServices(IServiceCollection services) => _services = services;

    internal void UseProvider(IServiceProvider provider) => _provider = provider;

    public IContainerRegistry RegisterScoped<TFrom, TTo>() where TTo : TFrom
    {
        EnsureOpen();
        _services.AddScoped(typeof(TFrom), typeof(TTo));
        return this;
    }

    public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
    {
        EnsureOpen();
        _services.AddSingleton(typeof(TFrom), typeof(TTo));
        return this;
    }

    public IContainerRegistry RegisterSingleton<T>(Func<IContainerProvider, T> factoryMethod)
    {
        EnsureOpen();
        _services.AddSingleton(typeof(T), _ => factoryMethod(this));
        return this;
    }

    /// <summary>A new instance on each resolve, unless the type was registered already (that registration stays).</summary>
    internal void RegisterTransient(Type type)
    {
        EnsureOpen();
        _services.TryAddTransient(type);
    }

    public object Resolve(Type type)
    {
        if (_provider is null)
        {
            throw new ContainerResolutionException(type,
                new InvalidOperationException("The container is not built yet: build the MauiApp first."));
        }

        try
        {
            var instance = _provider.GetService(type);

            if (instance is not null)
            {
                return instance;
            }

            // Like Prism's DryIoc rules: a concrete class nobody registered is still made, with its dependencies injected.
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string))
            {
                return ActivatorUtilities.CreateInstance(_provider, type);
            }

            throw new InvalidOperationException($"No registration for type '{type.FullName}'.");
        }
        catch (ContainerResolutionException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new ContainerResolutionException(type, ex);
        }
    }

    private void EnsureOpen()
    {
        if (_provider is not null)
        {
            throw new InvalidOperationException("The container is already built; register types in RegisterTypes.");
        }
    }
}
