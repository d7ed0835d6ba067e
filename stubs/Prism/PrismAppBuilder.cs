// Stand-in for Prism.PrismAppBuilder and the MauiAppBuilder hook UsePrism (Prism.Maui /
// Prism.DryIoc.Maui): Prism's registrations go into the builder's IServiceCollection, one
// Microsoft.Extensions.DependencyInjection provider serves both, and when MAUI asks the app for
// its window the OnAppStart delegate navigates to the first page in it.
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;

namespace Prism;

public static class PrismAppExtensions
{
    public static MauiAppBuilder UsePrism(this MauiAppBuilder builder, Action<PrismAppBuilder> configurePrism)
    {
        ArgumentNullException.ThrowIfNull(configurePrism);

        var prismAppBuilder = new PrismAppBuilder(builder);
        configurePrism(prismAppBuilder);
        return builder;
    }
}

public sealed class PrismAppBuilder
{
    private readonly ServiceCollectionContainer _container;
    private readonly PrismWindowManager _windowManager = new();
    private readonly List<Action<IContainerRegistry>> _registrations = new();
    private Func<IContainerProvider, INavigationService, Task> _onAppStart;

    internal PrismAppBuilder(MauiAppBuilder builder)
    {
        _container = new ServiceCollectionContainer(builder.Services);
        var navigationService = new PageNavigationService(_container, _windowManager);

        builder.Services.AddSingleton<IContainerExtension>(_container);
        builder.Services.AddSingleton<IContainerProvider>(_container);
        builder.Services.AddSingleton<IEventAggregator, EventAggregator>();
        // A single navigation service is registered as a singleton, so every page and view model
        // resolves the same one. In Prism each page gets its own navigation service, and relative
        // navigation starts from that page.
        builder.Services.AddSingleton<INavigationService>(navigationService);
        builder.Services.AddSingleton<IWindowCreator>(new PrismWindowCreator(this, navigationService));

        builder.ConfigureContainer(new PrismServiceProviderFactory(this));
    }

    /// <summary>Registrations made when the MauiApp is built, after the builder's own services.</summary>
    public PrismAppBuilder RegisterTypes(Action<IContainerRegistry> registerTypes)
    {
        ArgumentNullException.ThrowIfNull(registerTypes);
        _registrations.Add(registerTypes);
        return this;
    }

    /// <summary>Runs when MAUI creates the app's window; its navigation puts the first page in it.</summary>
    public PrismAppBuilder OnAppStart(Func<IContainerProvider, INavigationService, Task> onAppStart)
    {
        _onAppStart = onAppStart;
        return this;
    }

    private sealed class PrismServiceProviderFactory : IServiceProviderFactory<IServiceCollection>
    {
        private readonly PrismAppBuilder _owner;

        public PrismServiceProviderFactory(PrismAppBuilder owner) => _owner = owner;

        public IServiceCollection CreateBuilder(IServiceCollection services)
        {
            _owner._container.UseServices(services);
            _owner._registrations.ForEach(register => register(_owner._container));
            return services;
        }

        public IServiceProvider CreateServiceProvider(IServiceCollection containerBuilder)
        {
            // One app scope: scoped registrations resolved from the root live as long as the app.
            var provider = containerBuilder.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = false, ValidateOnBuild = false });
            _owner._container.UseProvider(provider);
            ContainerLocator.SetContainerExtension(_owner._container);
            return provider;
        }
    }

    private sealed class PrismWindowCreator : IWindowCreator
    {
        private readonly PrismAppBuilder _owner;
        private readonly INavigationService _navigationService;

        public PrismWindowCreator(PrismAppBuilder owner, INavigationService navigationService)
        {
            _owner = owner;
            _navigationService = navigationService;
        }

        public Window CreateWindow(Application app, IActivationState activationState)
        {
            var window = new Window();
            _owner._windowManager.Use(window);

            if (_owner._onAppStart is { } onAppStart)
            {
                _ = StartAsync(onAppStart);
            }

            return window;
        }

        private async Task StartAsync(Func<IContainerProvider, INavigationService, Task> onAppStart)
        {
            try
            {
                await onAppStart(_owner._container, _navigationService);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Prism OnAppStart failed: {ex}");
                Console.Error.WriteLine($"Prism OnAppStart failed: {ex}");
            }
        }
    }
}
