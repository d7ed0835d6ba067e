using MediatR;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Features.NotificationHistory.Queries.GetAllSorted;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Notification;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class MessagesTests
{
    [Fact]
    public async Task Status_message_ids_are_fetched_stored_and_confirmed_once()
    {
        // Message ids of this test's own (the app remembers the ids it showed for the life of the process).
        var prefix = "MSG-" + Guid.NewGuid().ToString("N")[..8] + "-";
        var seed = Path.Combine(Directory.CreateTempSubdirectory("veldeRen-seed-").FullName, "seed.json");
        File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")).Replace("MSG-", prefix));
        using var host = new AppHost(Backend.BackendServer.Start(seedPath: seed));
        await host.StartAsync();
        var popups = host.Resolve<IETollPopupNavigationService>();
        await popups.PopAllAsync();

        // The first status names both messages: the newer one's popup takes the older one's place.
        await host.Resolve<IBackendInitializationHelper>().PerformBackendInitializationAsync("ConfigurationComplete", CancellationToken.None);
        var popup = Assert.IsType<NotificationPopup>(Assert.Single(popups.PopupStack));
        var message = (NotificationPopupVM)popup.BindingContext;
        Assert.Equal("Niskie saldo", message.Title);
        message.AcceptCommand.Execute();

        var mediator = host.Resolve<IMediator>();
        // This test's messages (the inbox also holds the app's own device-id message, and apps of earlier tests may still write).
        async Task<List<veldeRen.Application.Models.NotificationHistoryDto>> FromBackend() =>
            (await mediator.Send(new GetAllNotificationHistorySortedQuery())).Where(m => m.ApiMessageId?.StartsWith(prefix) == true).ToList();
        for (var i = 0; i < 50 && (await FromBackend()).Count < 2; i++) await Task.Delay(100);
        var history = await FromBackend();
        Assert.Equal([prefix + "0001", prefix + "0002"], history.Select(m => m.ApiMessageId).Order());
        Assert.All(history, m => Assert.True(m.Confirmed));
        var device = Assert.Single(await host.BackendDevicesAsync())!;
        Assert.Equal([prefix + "0001", prefix + "0002"], device["confirmedMessageIds"]!.AsArray().Select(id => (string)id!).Order());

        // Confirmed messages are not named again: the next status shows and stores nothing.
        await host.Resolve<IBackendCommunicationHelper>().SetStatusAsync(CancellationToken.None);
        Assert.Empty(popups.PopupStack);
        Assert.Equal(2, (await FromBackend()).Count);
    }
}
