/*
 * Tests for the SENT list and localisation view models and the harness they share. JobViewModels
 * builds the app's services on an InfrastructureHost joined to the backend stub, and swaps
 * navigation, popups, page behaviour and the app configurator for Castle proxies that record each
 * call instead of acting on it. A test creates a view model with Create, drives its commands, and
 * then reads CallsOf to see where it navigated or which popup it pushed. Where the app would
 * navigate, the test feeds the recorded parameters into the next view model by hand. StartAsync
 * connects to the backend first, so it must come before any step that needs backend data.
 */
using System.Text.Json.Nodes;
using Castle.DynamicProxy;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Prism.Navigation;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Events.Maps;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Services;
using veldeRen.Services.Interfaces;
using veldeRen.Tests.Infrastructure;
using veldeRen.Configurators.Interfaces;
using veldeRen.Popups;
using veldeRen.Popups.Ride;
using veldeRen.ViewModels;
using veldeRen.ViewModels.Sent;

namespace veldeRen.Tests.App;

/// <summary>The app's commands share one "a command is running" flag: the job tests that run commands run alone.</summary>
[CollectionDefinition(nameof(JobViewModels), DisableParallelization = true)]
public class JobViewModelsCollection;

[Collection(nameof(JobViewModels))]
public class SentTests
{
    /// <summary>
    /// Home's command only records a navigation call here, so the test takes that call's parameters
    /// and initializes ListVM with them, as the page would.
    /// </summary>
    [Fact]
    public async Task The_list_shows_api_sent_transports_grouped_by_plate()
    {
        using var app = await JobViewModels.StartAsync();
        app.Create<HomeVM>().GoToSentListCommand.Execute();
        // GoToSentListCommand runs asynchronously, so the test waits until exactly one
        // NavigateAsync call has been recorded; WaitUntilAsync fails after about ten seconds.
        await JobViewModels.WaitUntilAsync(() => app.CallsOf(nameof(IETollNavigationService.NavigateAsync)).Count == 1);
        var toList = app.CallsOf(nameof(IETollNavigationService.NavigateAsync))[0];
        Assert.Equal(ListVM.NavigationId, toList.Arguments[0]);
        var list = app.Create<ListVM>();
        await list.InitializeAsync((INavigationParameters)toList.Arguments[1]);

        // The groups are sorted by plate before the comparison, so the test does not depend on the
        // order ListVM builds them in; the plates and counts come from the backend stub's data.
        Assert.Equal(new[] { ("KR5678B", 1), ("WX1234A", 2) },
            list.SentListItems.Select(g => (g.Name, g.Count)).OrderBy(g => g.Name));
        // Index 1 is the second transport in the WX1234A group.
        Assert.Equal("Gdańsk", list.SentListItems.Single(g => g.Name == "WX1234A")[1].DeliveryAddress.City);
    }

    [Fact]
    public void The_localisation_needs_the_locator_the_sent_number_and_the_plate()
    {
        // No backend connection is needed: CanExecute only looks at the three fields, so the
        // harness is built without StartAsync.
        using var app = new JobViewModels();
        var localization = app.Create<LocalizationVM>();

        localization.LocatorId = "ZSL100200300";
        localization.SentNumber = "SENT20250601000101";
        // The locator and the SENT number alone are not enough; the plate is still empty.
        Assert.False(((System.Windows.Input.ICommand)localization.SearchCommand).CanExecute(null));

        localization.RegistrationNumber = "WX1234A";
        Assert.True(((System.Windows.Input.ICommand)localization.SearchCommand).CanExecute(null));

        // A value of only whitespace counts as missing, so setting one field to a space disables
        // the search again.
        localization.SentNumber = " ";
        Assert.False(((System.Windows.Input.ICommand)localization.SearchCommand).CanExecute(null));
    }

    [Fact]
    public async Task The_localisation_pins_a_known_locator_and_shows_the_popup_for_unknown_data()
    {
        using var app = await JobViewModels.StartAsync();
        var pins = new List<(double latitude, double longitude, string type)>();
        // The real EventAggregator is registered, so the pins that the search publishes through
        // PinAddEvent reach this list.
        app.Get<IEventAggregator>().GetEvent<PinAddEvent>().Subscribe(pins.Add);
        var localization = app.Create<LocalizationVM>();

        // The locator and the SENT number are typed in lower case and still match. The pin's type
        // keeps the SENT number exactly as it was typed.
        localization.LocatorId = "zsl100200300";
        localization.SentNumber = "sent20250601000101";
        localization.RegistrationNumber = "WX1234A";
        localization.SearchCommand.Execute();
        await JobViewModels.WaitUntilAsync(() => pins.Count > 0);

        // A known combination adds one pin at the transport's position and pushes no popup.
        Assert.Equal((52.0692, 19.4803, "sent20250601000101"), Assert.Single(pins));
        Assert.Empty(app.CallsOf(nameof(IETollPopupNavigationService.PushAsync)));

        // With a plate that does not match the transport, the search pushes a popup and adds no
        // new pin.
        localization.RegistrationNumber = "KR5678B";
        localization.SearchCommand.Execute();
        await JobViewModels.WaitUntilAsync(() => app.CallsOf(nameof(IETollPopupNavigationService.PushAsync)).Any());

        Assert.Single(pins);
        Assert.Single(app.CallsOf(nameof(IETollPopupNavigationService.PushAsync)));
    }
}

/// <summary>
/// The job view models as the app builds them: 004 and 002 as the app joins them (InfrastructureHost) against
/// stubs/Backend, the app's own services where the view models use them, and its navigation, popups and page
/// behaviour recorded instead of shown.
/// </summary>
internal sealed class JobViewModels : IDisposable
{
    /// <summary>
    /// One generator serves every instance; each JobViewModels keeps its own list of intercepted
    /// calls.
    /// </summary>
    private static readonly ProxyGenerator Generator = new();
    private readonly List<IInvocation> _calls = new();

    /// <summary>The phone's connectivity: online (plugged in as the phone's host does, through Essentials' SetCurrent).</summary>
    private sealed class Online : Microsoft.Maui.Networking.IConnectivity
    {
        public IEnumerable<Microsoft.Maui.Networking.ConnectionProfile> ConnectionProfiles { get; } = [Microsoft.Maui.Networking.ConnectionProfile.WiFi];
        public Microsoft.Maui.Networking.NetworkAccess NetworkAccess => Microsoft.Maui.Networking.NetworkAccess.Internet;
        public event EventHandler<Microsoft.Maui.Networking.ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    /// <summary>
    /// Each call on a proxy is recorded, then answered with a default. A Task gets a completed
    /// task, and a Task&lt;T&gt; gets Task.FromResult with null. For a value-type T, reflection
    /// passes a zero-initialised value in place of the null. Other value types get a fresh default
    /// instance. Reference results and void leave ReturnValue unset.
    /// </summary>
    private sealed class Recorder(List<IInvocation> calls) : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
            // The lock guards the list, because commands may call the proxies from other threads
            // while a test reads CallsOf.
            lock (calls) calls.Add(invocation);
            var type = invocation.Method.ReturnType;
            if (type == typeof(Task)) invocation.ReturnValue = Task.CompletedTask;
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                invocation.ReturnValue = typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, [null]);
            else if (type.IsValueType && type != typeof(void)) invocation.ReturnValue = Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// The static constructor runs once per process, before the first harness is built; it plugs in
    /// the online connectivity in the same way as RideTests.
    /// </summary>
    static JobViewModels()
    {
        InlineDispatcher.Install();
        // SetCurrent is looked up with both public and non-public flags, so the lookup finds the
        // method whichever access it is declared with.
        typeof(Microsoft.Maui.Networking.Connectivity)
            .GetMethod("SetCurrent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)!
            .Invoke(null, [new Online()]);
    }

    public InfrastructureHost Host { get; }

    public JobViewModels(Action<IServiceCollection>? configure = null)
    {
        // No phone here: an app test before this one may have plugged the phone's device info in.
        typeof(Microsoft.Maui.Devices.DeviceInfo).GetMethod("SetCurrent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)!
            .Invoke(null, [null]);
        // One recorder is shared by all the proxies, so CallsOf sees calls from every recorded
        // interface in one list.
        var recorder = new Recorder(_calls);
        // A proxy without a target has no implementation behind it: every member goes to the
        // recorder.
        object Recorded(Type type) => Generator.CreateInterfaceProxyWithoutTarget(type, recorder);
        Host = new InfrastructureHost(services =>
        {
            // These nine interfaces are registered as singletons. Every view model and service
            // therefore gets the same proxy, and its calls all land in _calls.
            foreach (var type in new[] { typeof(IETollNavigationService), typeof(IETollPopupNavigationService), typeof(IGenericPopupCreator),
                         typeof(INavigationStackService), typeof(IPageBehaviorService), typeof(IPopupCreator<SafetyWarningPopup>),
                         typeof(IRideConfigurationNavigationService), typeof(IAppConfigurator), typeof(IParameterizablePopupCreator<GenericRideIssuePopup>) })
                services.AddSingleton(type, Recorded(type));
            // The event aggregator and the loader service are the app's real ones, so published
            // events and loader-wrapped operations actually run.
            services.AddSingleton<IEventAggregator, EventAggregator>();
            services.AddSingleton<ITimeConsumingOperationService, TimeConsumingOperationService>();
            // configure runs after the defaults. With Microsoft's container the last registration
            // wins when one service is resolved, so a test can replace any of the registrations
            // above.
            configure?.Invoke(services);
        });
    }

    /// <summary>Connected as the app's first start leaves it: registered, authenticated, status stored.</summary>
    public static async Task<JobViewModels> StartAsync(Action<JsonObject>? seed = null, Action<IServiceCollection>? configure = null)
    {
        var app = new JobViewModels(configure);
        // The seed is changed before connecting, so the initial connection and the stored status
        // already see the changed data.
        seed?.Invoke(app.Host.Backend.Services.GetRequiredService<global::Backend.BackendState>().Seed);
        var helper = app.Get<IBackendCommunicationHelper>();
        helper.Configure();
        await helper.SetInitialConnectionAsync(CancellationToken.None);
        return app;
    }

    public T Get<T>() where T : notnull => Host.Services.GetRequiredService<T>();

    /// <summary>
    /// ActivatorUtilities takes constructor arguments from the host's services, so a view model
    /// need not be registered. Each call builds a new instance.
    /// </summary>
    public T Create<T>() => ActivatorUtilities.CreateInstance<T>(Host.Services);

    public List<IInvocation> CallsOf(string method)
    {
        // The list is copied under the lock, so the caller can enumerate it while other calls are
        // still being recorded.
        lock (_calls) return _calls.Where(c => c.Method.Name == method).ToList();
    }

    /// <summary>
    /// Up to 100 checks, 100 ms apart, about ten seconds in all. The final Assert checks once more,
    /// so a condition that never holds fails the test.
    /// </summary>
    public static async Task WaitUntilAsync(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition(), "timed out");
    }

    /// <summary>
    /// Only the host is disposed; the recorded calls go away with this object.
    /// </summary>
    public void Dispose() => Host.Dispose();
}
