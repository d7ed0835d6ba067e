/*
 * Runs the app's infrastructure against the test backend through InfrastructureHost. Most tests
 * first connect with ConnectAsync. They then check what the initial connection stored, how an
 * expired token is handled, and whether a queued location event reaches the backend; the PIN test
 * needs no connection. The backend's _test endpoints let the tests expire tokens and read the
 * events it received.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.RideData.Commands.Add;
using veldeRen.Application.Features.RideData.Queries.IsAnyRideDataEventPending;
using veldeRen.Application.Helpers;
using veldeRen.Domain.Enums;
using Location = veldeRen.Domain.Models.Events.LocationCollect.Types.Location;

namespace veldeRen.Tests.Infrastructure;

public class InfrastructureTests
{
    /// <summary>
    /// Configure runs before SetInitialConnectionAsync; the caller owns the returned host and must
    /// dispose it, which each test does with a using declaration.
    /// </summary>
    private static async Task<(InfrastructureHost Host, IBackendCommunicationHelper Helper)> ConnectAsync()
    {
        var host = new InfrastructureHost();
        var helper = host.Services.GetRequiredService<IBackendCommunicationHelper>();
        helper.Configure();
        await helper.SetInitialConnectionAsync(CancellationToken.None);
        return (host, helper);
    }

    [Fact]
    public async Task Register_authenticate_and_status_land_the_vehicles_in_storage()
    {
        var (host, helper) = await ConnectAsync();
        using var _ = host;

        Assert.Equal(BackendInitializationStatus.StatusSet, helper.BackendInitializationStatus);
        Assert.False(string.IsNullOrEmpty(host.Services.GetRequiredService<ISettings>().BusinessNumber));
        Assert.NotEmpty(host.Services.GetRequiredService<IStatusProvider>().GetStatus().Vehicles);
    }

    [Fact]
    public async Task A_401_makes_the_client_authenticate_again_once()
    {
        var (host, helper) = await ConnectAsync();
        using var _ = host;
        using var http = new HttpClient();
        // Asks the backend to expire its tokens and reads the count from the expired field of its
        // JSON answer.
        async Task<int> ExpireTokensAsync() => (int)System.Text.Json.Nodes.JsonNode.Parse(
            await (await http.PostAsync(host.BackendUrl + "_test/tokens/expire", null)).Content.ReadAsStringAsync())!["expired"]!;
        // This expires the tokens from the initial connection, so the status request below first
        // meets a 401.
        await ExpireTokensAsync();

        var status = await helper.GetRefreshedStatusAsync(CancellationToken.None);

        Assert.Equal(host.Services.GetRequiredService<ISettings>().BusinessNumber, status.ApplicationId);
        // Exactly one token to expire now means the client authenticated again once, not several
        // times.
        Assert.Equal(1, await ExpireTokensAsync());
    }

    [Fact]
    public void A_pin_set_through_the_user_context_verifies_and_a_wrong_one_counts_towards_the_lock()
    {
        using var host = new InfrastructureHost();
        var userContext = host.Services.GetRequiredService<IUserContext>();
        userContext.SetPin("1234");

        Assert.Equal(AuthenticationStatus.Authenticated, userContext.AuthenticateWithPin("1234").AuthenticationStatus);
        var wrong = userContext.AuthenticateWithPin("9999");
        Assert.Equal(AuthenticationStatus.NotAuthenticated, wrong.AuthenticationStatus);
        // A single wrong attempt leaves the error counter at 1.
        Assert.Equal(1, wrong.ErrorsCounter);
    }

    [Fact]
    public async Task A_queued_location_event_is_sent_to_the_event_hub_and_leaves_the_queue()
    {
        var (host, _) = await ConnectAsync();
        using var __ = host;
        var mediator = host.Services.GetRequiredService<IMediator>();
        var serialization = host.Services.GetRequiredService<ISerializationProvider>();
        var status = host.Services.GetRequiredService<IStatusProvider>().GetStatus();
        // The event stream address from the status is split into a base URL and a path, which,
        // with its authorization header, configure the event store.
        host.Services.GetRequiredService<IEventStoreService>().Configure(UrlHelper.GetBaseUrl(status.EventStream.Address), status.EventStream.AuthorizationHeader, UrlHelper.GetPathFromUrl(status.EventStream.Address));
        var send = host.Services.GetRequiredService<ILocalizationDataSendService>();
        await send.SendLocalizationDataAsync(TargetSystemType.TargetSystemTolledOrLight, 500);

        // FixTimeEpoch is Unix milliseconds times 1000, e.g. 1,000 ms becomes 1,000,000.
        var payload = serialization.Serialize(new Location { TargetSystem = 1, DataId = "1", Latitude = 52.2, Longitude = 21.0, FixTimeEpoch = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000 });
        await mediator.Send(new AddRideDataCommand(RideDataType.Location, ServiceType.Default, payload, true, TargetSystemType.TargetSystemTolledOrLight));
        // The event is pending after the add, and the next send must empty the queue for this
        // target system.
        Assert.True(await mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemTolledOrLight)));

        await send.SendLocalizationDataAsync(TargetSystemType.TargetSystemTolledOrLight, 500);

        Assert.False(await mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemTolledOrLight)));
        var events = await new HttpClient().GetStringAsync(host.BackendUrl + "_test/events");
        // The backend's received events are read as raw text, so the latitude is matched as the
        // substring 52.2.
        Assert.Contains("52.2", events);
    }
}
