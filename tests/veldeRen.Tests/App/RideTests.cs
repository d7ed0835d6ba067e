using System.Text.Json.Nodes;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.RideData.Queries.IsAnyRideDataEventPending;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Domain.Options;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.ChargerRecommendation;
using veldeRen.Popups.Common;
using veldeRen.Tests.Infrastructure;
using veldeRen.ViewModels.Ride;

namespace veldeRen.Tests.App;

/// <summary>The Quartz scheduler and the ride database are one per process: these tests run alone.</summary>
[CollectionDefinition(nameof(RideTests), DisableParallelization = true)]
public class RideTestsCollection;

[Collection(nameof(RideTests))]
public class RideTests
{
    /// <summary>The phone's GPS: on, and answering a fix in Warsaw.</summary>
    private sealed class GpsOn : IGpsProvider
    {
        public VeldeRenLocation VeldeRenLocation { get; } = new(DateTimeOffset.UtcNow, 52.2297, 21.0122, false, 0, 100, 5, 0);
        public Task<VeldeRenLocation> RequestCurrentLocationAsync() => Task.FromResult(VeldeRenLocation);
        public Task<bool> CheckIfGpsIsAvailable(bool requestIfNotAvailable = true) => Task.FromResult(true);
    }

    /// <summary>The phone's loader: none on the screen, the operation runs.</summary>
    private sealed class NoLoader : ITimeConsumingOperationService
    {
        public Task PerformWithLoader(Func<Task> operation, bool hideLoaderOnFinish = true, int millisecondsDelay = 0) => operation();
    }

    /// <summary>The phone's connectivity: online (plugged in as the phone's host does, through Essentials' SetCurrent).</summary>
    private sealed class Online : Microsoft.Maui.Networking.IConnectivity
    {
        public IEnumerable<Microsoft.Maui.Networking.ConnectionProfile> ConnectionProfiles { get; } = [Microsoft.Maui.Networking.ConnectionProfile.WiFi];
        public Microsoft.Maui.Networking.NetworkAccess NetworkAccess => Microsoft.Maui.Networking.NetworkAccess.Internet;
        public event EventHandler<Microsoft.Maui.Networking.ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    static RideTests() => typeof(Microsoft.Maui.Networking.Connectivity)
        .GetMethod("SetCurrent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)!
        .Invoke(null, [new Online()]);

    /// <summary>
    /// 004 as the app joins it against stubs/Backend, with the status' transit rates at one second, connected,
    /// the jobs configured as Home does, and a tolled ride with the first vehicle of the status stored.
    /// </summary>
    private static async Task<InfrastructureHost> PrepareTolledRideAsync()
    {
        var host = new InfrastructureHost(services => services.AddSingleton<IGpsProvider, GpsOn>().AddSingleton<ITimeConsumingOperationService, NoLoader>());
        var seed = host.Backend.Services.GetRequiredService<global::Backend.BackendState>().Seed;
        seed["transit"] = JsonNode.Parse("""{ "samplingRate": 1, "collectionRate": 1, "sentSamplingRate": 1, "sentCollectionRate": 1, "isSentAlgorithmUsed": true }""");
        var helper = host.Services.GetRequiredService<IBackendCommunicationHelper>();
        helper.Configure();
        await helper.SetInitialConnectionAsync(CancellationToken.None);
        await host.Services.GetRequiredService<IJobsService>().ConfigureJobsAsync(new StatusRefreshOptions("StatusRefreshJob", 60));

        var vehicle = host.Services.GetRequiredService<IStatusProvider>().GetStatus().Vehicles.First();
        var rideConfigurationService = host.Services.GetRequiredService<IRideConfigurationService>();
        rideConfigurationService.IsTolled = true;
        rideConfigurationService.SetRideConfiguration(new RideConfiguration
        {
            DuringRide = true,
            Type = (int)RideConfigurationType.Tolled,
            Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Vehicle = host.Services.GetRequiredService<IMapper>().Map<Vehicle>(vehicle)
        });
        return host;
    }

    /// <summary>The events that stubs/Backend's event hub has received, in order.</summary>
    internal static async Task<List<JsonNode>> ReceivedEventsAsync(string backendUrl)
    {
        var batches = JsonNode.Parse(await new HttpClient().GetStringAsync(backendUrl + "_test/events"))!.AsArray();
        return batches.SelectMany(b => b!["batch"]!["Events"]!.AsArray()).Select(e => e!).ToList();
    }

    /// <summary>Waits up to 20 seconds for the condition.</summary>
    internal static async Task WaitUntilAsync(Func<Task<bool>> condition)
    {
        for (var i = 0; i < 200 && !await condition(); i++)
            await Task.Delay(100);
    }

    [Fact]
    public async Task Restoring_a_stored_ride_resumes_the_jobs_and_sends_ApplicationResume()
    {
        using var host = await PrepareTolledRideAsync();
        // What the ride left behind when the app was killed: its configuration (stored above) and the last timer tick.
        var settings = host.Services.GetRequiredService<ISettings>();
        var lastTick = DateTime.Now.AddMinutes(-3);
        lastTick = lastTick.AddTicks(-(lastTick.Ticks % TimeSpan.TicksPerSecond)); // settings keep whole seconds
        settings.LastRideTimerTickDateTime = lastTick;
        var rideService = host.Services.GetRequiredService<IRideService>();

        var restored = new TaskCompletionSource();
        await rideService.RestoreRideAsync((_, _) => restored.TrySetResult(), (_, reason) => restored.TrySetException(new Exception(reason.ToString())));
        await restored.Task.WaitAsync(TimeSpan.FromSeconds(10));

        // Sent by the running send job, not by a finish.
        await WaitUntilAsync(async () => (await ReceivedEventsAsync(host.BackendUrl)).Any(e => (string?)e["type"] == "applicationResume"));
        var resume = (await ReceivedEventsAsync(host.BackendUrl)).Single(e => (string?)e["type"] == "applicationResume");
        Assert.Equal(new DateTimeOffset(lastTick).ToUnixTimeMilliseconds(), (long)resume["ApplicationTerminationTime"]!);
        Assert.Equal(RideConfigurationType.Tolled, rideService.RideConfigurationType);

        await rideService.FinishRideAsync();
        // The app goes to the background and comes back after the ride: its timer stays stopped.
        var backgroundStatus = host.Services.GetRequiredService<IBackgroundStatusProvider>();
        backgroundStatus.SetBackgroundProcessStatus(true);
        backgroundStatus.SetBackgroundProcessStatus(false);
        Assert.Null(rideService.RideTimer.SecondsElapsed);
    }

    [Fact]
    public async Task A_vehicle_that_the_status_does_not_hold_is_not_added_to_the_running_ride()
    {
        using var host = await PrepareTolledRideAsync();
        var vehicle = host.Services.GetRequiredService<IStatusProvider>().GetStatus().Vehicles.First();
        vehicle.Id = -1;
        var failed = false;

        await host.Services.GetRequiredService<IRideService>().StartTolledInMixedRideAsync(vehicle, () => { }, () => failed = true);

        Assert.True(failed);
        Assert.Null(host.Services.GetRequiredService<IRideConfigurationService>().GetRideConfiguration().Vehicle);
    }
}

[Collection(nameof(AppHost))]
public class RideFromConfigurationTests
{
    /// <summary>The seed's first vehicle of category 14 (a trailer can be declared), the transit rates at one second.</summary>
    [Fact]
    public async Task A_tolled_ride_from_its_configuration_sends_typed_events_and_ends_on_its_summary()
    {
        using var host = new AppHost();
        var seed = host.Backend.Services.GetRequiredService<global::Backend.BackendState>().Seed;
        seed["transit"] = JsonNode.Parse("""{ "samplingRate": 1, "collectionRate": 1, "sentSamplingRate": 1, "sentCollectionRate": 1, "isSentAlgorithmUsed": true }""");
        seed["vehicles"]![0]!["category"] = 14;
        var positions = Path.GetTempFileName();
        File.WriteAllLines(positions, ["52.2300,21.0100", "52.2310,21.0110", "52.2320,21.0120"]);
        Android.Locations.LocationManager.PositionsFile = positions;
        var home = await HomeTests.SetUpToHomeAsync(host);
        var popups = host.Resolve<IETollPopupNavigationService>();
        async Task AcceptAsync()
        {
            await HomeTests.WaitUntilAsync(() => popups.PopupStack.Any(p => p.BindingContext is GenericPopupVM));
            ((GenericPopupVM)popups.PopupStack.Last(p => p.BindingContext is GenericPopupVM).BindingContext).AcceptCommand.Execute();
        }

        home.GoToRideConfigurationCommand.Execute();
        await host.WaitForPageAsync<Views.Ride.RideConfiguration>();
        var configuration = host.ViewModel<RideConfigurationVM>();
        configuration.IsTolled = true;
        configuration.StartRideCommand.Execute();
        await host.WaitForPageAsync<Views.Ride.RideInProgress>();
        // The phone is not charging: the charger is recommended.
        await HomeTests.WaitUntilAsync(() => popups.PopupStack.Any(p => p is ChargerRecommendationPopup));
        await popups.PopAllAsync();

        var ride = host.ViewModel<RideInProgressVM>();
        foreach (var (withTrailer, type) in new[] { (true, "weightCategoryIncreaseOn"), (false, "weightCategoryIncreaseOff") })
        {
            ride.TravelingWithTrailer = withTrailer;
            ride.HandleTravelingWithTrailerSwitchCommand.Execute();
            await AcceptAsync();
            // As the user waits for the activation's loader to go: the change has ended once its event reached the backend.
            await RideTests.WaitUntilAsync(async () => (await RideTests.ReceivedEventsAsync(host.BackendUrl)).Any(e => (string?)e["type"] == type));
        }
        await RideTests.WaitUntilAsync(async () => (await RideTests.ReceivedEventsAsync(host.BackendUrl)).Any(e => (double?)e["Latitude"] == 52.2320));
        ride.EndRideCommand.Execute();
        await AcceptAsync();
        await host.WaitForPageAsync<Views.Ride.RideSummary>();

        var events = await RideTests.ReceivedEventsAsync(host.BackendUrl);
        Assert.Equal(["weightCategoryIncreaseOn", "weightCategoryIncreaseOff"], events.Select(e => (string)e["type"]!).Where(t => t != "draranex"));
        var journey = events.Where(e => (string)e["type"]! == "draranex").Select(e => (string)e["EventType"]!).ToList();
        Assert.Equal(("StartJourney", "EndJourney"), (journey.First(), journey.Last()));
        Assert.Contains("Location", journey);
        var summary = host.ViewModel<RideSummaryVM>();
        // Latest first: the trailer off, then on.
        Assert.Equal(["No", "Yes"], summary.RideHistoryModel.RideHistoryEvents.Where(e => e.Header == "Trailer weight exceeded").Select(e => e.Body));
    }
}
