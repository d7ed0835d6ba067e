using System.Reflection;
using System.Text.Json.Nodes;
using CommunityToolkit.Maui;
using Components.MAUI;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Mopups.Hosting;
using Plugin.LocalNotification;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services;

namespace veldeRen.Tests.App;

/// <summary>The app's process is one per test run (statics of MAUI, Prism, Essentials, the Android stand-in): these tests run alone.</summary>
[CollectionDefinition(nameof(AppHost), DisableParallelization = true)]
public class AppHostCollection;

/// <summary>
/// The app started as the phone starts it (MauiProgram's builder chain, registrations and first navigation) on a
/// data folder of its own, with its settings pointed at stubs/Backend started on a free loopback port.
/// </summary>
public sealed class AppHost : IDisposable
{
    private const string AppBackendUrl = "http://127.0.0.1:5080/";

    public WebApplication Backend { get; }
    public string BackendUrl => Backend.Urls.First() + "/";
    public string DataFolder { get; }
    public IServiceProvider Services { get; private set; } = null!;

    public AppHost(WebApplication? backend = null, string? dataFolder = null)
    {
        Backend = backend ?? global::Backend.BackendServer.Start();
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("veldeRen-app-").FullName;
    }

    /// <summary>Starts (or, on the same data folder, restarts) the app and waits for its first page after StartupActions.</summary>
    public async Task<Page> StartAsync()
    {
        InlineDispatcher.Install();
        // The phone's language (as stubs/Phone's default)
        var culture = System.Globalization.CultureInfo.GetCultureInfo("pl-PL");
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = culture;
        Android.Content.Context.DataDirectory = DataFolder;
        Realms.InteropConfig.DefaultStorageFolder = Directory.CreateDirectory(Path.Combine(DataFolder, "files")).FullName;
        Phone.PhoneServices.Install(DataFolder);
        Phone.ShellTools.Install();

        // A new process: no command of an earlier app in this test process is still running, no activity of one is in front.
        veldeRen.Customs.ApplicationCommand.UnsetExecutionState();
        Platform.Init(null!, null);

        var mauiApp = CreateMauiApp();
        Services = mauiApp.Services;
        var application = Services.GetRequiredService<IApplication>();
        application.CreateWindow(new ActivationState(new MauiContext(Services)));
        return await WaitForPageAsync(p => p.GetType() != typeof(Views.Common.StartupActions));
    }

    /// <summary>MauiProgram.CreateMauiApp's chain; after its ConfigureServices the settings and the internet probe point at the test's backend.</summary>
    private MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<veldeRen.App>()
            .UsePrism(prism => prism
                .RegisterTypes(registry => Call("RegisterTypes", [typeof(IContainerRegistry)], registry))
                .OnAppStart((container, navigation) => (Task)Call("OnAppStartNavigationAsync", [typeof(IContainerProvider), typeof(INavigationService)], container, navigation)!))
            .UseMauiCommunityToolkit()
            .ConfigureMopups()
            .UseMauiMaps()
            .UseLocalNotification()
            .UseComponentsMaui(clientAppLocalizationResourceManager: veldeRen.Resources.Localization.Localization.ResourceManager);
        Call("RegisterFirebaseServices", [typeof(MauiAppBuilder)], builder);
        Call("ConfigureServices", [typeof(IServiceCollection)], builder.Services);

        builder.Services.AddSingleton<IAppSettingsService>(new TestBackendSettings(BackendUrl));
        ExternalConnector.ExternalConnector.Instance.SetNetworkProbeAddress(new Uri(BackendUrl + "pages/online")).Build(builder.Services);
        return builder.Build();
    }

    private static object? Call(string name, Type[] parameterTypes, params object[] arguments) =>
        typeof(MauiProgram).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic, parameterTypes)!.Invoke(null, arguments);

    public T Resolve<T>() where T : notnull => Services.GetRequiredService<T>();

    public Page CurrentPage => Resolve<INavigationStackService>().GetCurrentPage();

    public TViewModel ViewModel<TViewModel>() => Assert.IsType<TViewModel>(CurrentPage.BindingContext);

    /// <summary>Waits up to 20 seconds for the current page to be one the condition accepts.</summary>
    public async Task<Page> WaitForPageAsync(Func<Page, bool> condition)
    {
        for (var i = 0; i < 200; i++)
        {
            if (CurrentPage is { } page && condition(page)) return page;
            await Task.Delay(100);
        }
        throw new TimeoutException($"still on {CurrentPage?.GetType().Name}");
    }

    public Task<Page> WaitForPageAsync<TPage>() => WaitForPageAsync(p => p is TPage);

    public async Task<JsonArray> BackendDevicesAsync() =>
        JsonNode.Parse(await new HttpClient().GetStringAsync(BackendUrl + "_test/devices"))!.AsArray();

    public void Dispose()
    {
        Backend.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>The app's settings, with the app's local backend address replaced by the test's backend.</summary>
    private sealed class TestBackendSettings(string backendUrl) : IAppSettingsService
    {
        private readonly AppSettingsService _settings = new();
        public void Configure(string appSettingsName) => _settings.Configure(appSettingsName);
        public string GetConfigValue(string configValuePath) => _settings.GetConfigValue(configValuePath)?.Replace(AppBackendUrl, backendUrl);
    }
}
