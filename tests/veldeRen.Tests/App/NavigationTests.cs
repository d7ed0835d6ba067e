/*
 * Tests the app's navigation service on a bare MAUI Application rather than the full app. StartApp
 * builds a host that registers only two empty test pages, their view models and four of the app's
 * services. It then opens the window. Each test builds its own host, navigates by page name, and
 * inspects the result through INavigationStackService or GetNavigationStack.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Infrastructure.Services;
using veldeRen.Navigation;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services;

namespace veldeRen.Tests.App;

public class NavigationTests
{
    /// <summary>
    /// An empty page whose class name, taken with nameof, is the key it is registered and navigated
    /// under.
    /// </summary>
    public class FirstPage : ContentPage;

    public class SecondPage : ContentPage;

    /// <summary>
    /// Keeps the parameters its last OnNavigatedTo received, so a test can read what going back
    /// delivered to it.
    /// </summary>
    public class FirstVM : VeldeRenBindableBase
    {
        public INavigationParameters Received { get; private set; }

        public override void OnNavigatedTo(INavigationParameters parameters) => Received = parameters;
    }

    public class SecondVM : VeldeRenBindableBase;

    private static IServiceProvider StartApp()
    {
        // Installed before the host is built, so work the app dispatches runs at once on the
        // test's thread.
        InlineDispatcher.Install();

        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<Microsoft.Maui.Controls.Application>()
            .UsePrism(prism => prism.RegisterTypes(registry =>
            {
                registry.RegisterForNavigation<FirstPage, FirstVM>();
                registry.RegisterForNavigation<SecondPage, SecondVM>();
                registry.RegisterScoped<INavigationStackService, NavigationStackService>();
                registry.RegisterScoped<IETollNavigationService, VeldeRenNavigationService>();
                registry.RegisterScoped<ITimeConsumingOperationService, TimeConsumingOperationService>();
                registry.RegisterScoped<ICurrentApplicationFlowService, CurrentApplicationFlowService>();
            }));
        var mauiApp = builder.Build();

        var application = mauiApp.Services.GetRequiredService<IApplication>();
        // Opens the application's window, as the platform does at launch, before any navigation is
        // tried.
        application.CreateWindow(new ActivationState(new MauiContext(mauiApp.Services)));

        return mauiApp.Services;
    }

    [Fact]
    public async Task GoBack_HandsItsParametersToThePageBefore()
    {
        var services = StartApp();
        var navigation = services.GetRequiredService<IETollNavigationService>();
        var stack = services.GetRequiredService<INavigationStackService>();

        // Clearing the stack makes FirstPage the root; SecondPage is then pushed on top of it.
        await navigation.NavigateAsync(nameof(FirstPage), clearNavigationStack: true);
        await navigation.NavigateAsync(nameof(SecondPage));
        // The parameters given to GoBackAsync must arrive in FirstVM.OnNavigatedTo under the same
        // key.
        await navigation.GoBackAsync(new NavigationParameters { { "SelectedVehicle", "WX 12345" } });

        var first = Assert.IsType<FirstPage>(stack.GetCurrentPage());
        Assert.Equal("WX 12345", ((FirstVM)first.BindingContext).Received.GetValue<string>("SelectedVehicle"));
    }

    [Fact]
    public async Task NavigatingWithClearedStack_LeavesOnlyTheNewPage()
    {
        var services = StartApp();
        var navigation = services.GetRequiredService<IETollNavigationService>();

        await navigation.NavigateAsync(nameof(FirstPage), clearNavigationStack: true);
        await navigation.NavigateAsync(nameof(SecondPage));
        Assert.Equal(2, navigation.GetNavigationStack().Count);

        // With the stack cleared, both earlier pages are replaced by a new FirstPage, so the stack
        // goes from 2 pages to 1.
        await navigation.NavigateAsync(nameof(FirstPage), clearNavigationStack: true);

        Assert.IsType<FirstPage>(Assert.Single(navigation.GetNavigationStack()));
    }
}
