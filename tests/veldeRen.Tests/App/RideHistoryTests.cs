/*
 * Stores two rides in the ride history through the mediator and opens the ride history list view
 * model. It drives the filters popup by reading it from the recorded PushAsync call of the popup
 * navigation service. With a March 2019 period, the list shows both rides grouped by day, newest
 * first, with their types, vehicle, SENT number, start, duration and event count. With an April
 * 2019 period it shows none.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Prism.Navigation;
using veldeRen.Application.Features.RideHistory.Commands.Add;
using veldeRen.Application.Features.RideHistory.Commands.DeleteObsolete;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideHistory;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.RideHistory;
using veldeRen.ViewModels.RideHistory;

namespace veldeRen.Tests.App;

/// <summary>
/// Shares the JobViewModels collection, not AppHost, because these view models are built by
/// JobViewModels.
/// </summary>
[Collection(nameof(JobViewModels))]
public class RideHistoryTests
{
    /// <summary>History time as the app writes it: the local wall clock in milliseconds since the epoch.</summary>
    private static long At(int day, int hour, int minute = 0) => (long)(new DateTime(2019, 3, day, hour, minute, 0) - DateTime.UnixEpoch).TotalMilliseconds;

    /// <summary>
    /// A tolled ride on 4 March 2019 and a SENT ride on 6 March 2019, stored as the ride writes its history
    /// (RideHistoryEventsService's items and data), after the history older than three months is dropped.
    /// </summary>
    private static async Task StoreTwoRidesAsync(IMediator mediator)
    {
        // Runs before the adds, so the rides stored below are not touched by it.
        await mediator.Send(new DeleteObsoleteCommand());
        // One serialized ride serves as the data of both the start and the end item of the tolled
        // ride.
        var tolled = JsonConvert.SerializeObject(new RideHistoryRideData
        {
            RideType = "TOLLED", AccountInfo = new AccountInfo(), Vehicle = new VehicleTolled { LicensePlate = "WX1234A", Brand = "Volvo" }
        });
        var sent = JsonConvert.SerializeObject(new RideHistoryRideData { RideType = "SENT" });
        var sentItem = JsonConvert.SerializeObject(new RideHistorySpecificSentData { SentNumber = "SENT20250601000101" });
        // The tolled ride spans 10:00 to 11:00 with a battery-low item between, which gives the
        // one hour and three events asserted below. The SENT ride spans 8:00 to 9:01, with its
        // SENT start and end inside.
        foreach (var (timestamp, type, data) in new[]
                 {
                     (At(4, 10), HistoryItemType.RideStartTolled, tolled),
                     (At(4, 10, 30), HistoryItemType.BatteryLow, null),
                     (At(4, 11), HistoryItemType.RideEndTolled, tolled),
                     (At(6, 8), HistoryItemType.RideStartSent, sent),
                     (At(6, 8, 1), HistoryItemType.SentStart, sentItem),
                     (At(6, 9), HistoryItemType.SentEnd, sentItem),
                     (At(6, 9, 1), HistoryItemType.RideEndSent, sent)
                 })
            await mediator.Send(new AddRideHistoryCommand(timestamp, type, data));
    }

    [Fact]
    public async Task The_list_groups_the_stored_rides_by_day_newest_first_and_filters_them_by_period()
    {
        // Adds AutoMapper from the view models' assembly and the real filters popup creator to the
        // JobViewModels services.
        using var app = new JobViewModels(services => services
            .AddAutoMapper(typeof(RideHistoryListVM).Assembly)
            .AddSingleton<IParameterizablePopupCreator<RideHistoryFiltersPopup>, RideHistoryFiltersPopupCreator>());
        // The app's resources, which the filters popup's XAML looks up.
        Microsoft.Maui.Controls.Application.Current = new veldeRen.App(app.Get<IBackgroundStatusProvider>());
        await StoreTwoRidesAsync(app.Get<IMediator>());
        var list = app.Create<RideHistoryListVM>();
        await list.InitializeAsync(new NavigationParameters());

        list.ShowFiltersCommand.Execute();
        // The command pushes the popup without being awaited here, so the test polls until exactly
        // one PushAsync call is recorded.
        await JobViewModels.WaitUntilAsync(() => app.CallsOf(nameof(IETollPopupNavigationService.PushAsync)).Count == 1);
        // The first argument of that call is the popup itself; its BindingContext is the filters
        // view model.
        var filters = (RideHistoryFiltersPopupVM)((RideHistoryFiltersPopup)app.CallsOf(nameof(IETollPopupNavigationService.PushAsync))[0].Arguments[0]).BindingContext;
        filters.StartDate = new DateTime(2019, 3, 1);
        filters.EndDate = new DateTime(2019, 3, 31);
        filters.FilterCommand.Execute();

        Assert.True(list.IsFilterActive);
        // Groups are named by day as dd.MM.yyyy, with 6 March ahead of 4 March.
        Assert.Equal(new[] { "06.03.2019", "04.03.2019" }, list.RideGroups.Select(g => g.Name));
        var sentRide = Assert.Single(list.RideGroups[0]);
        var tolledRide = Assert.Single(list.RideGroups[1]);
        Assert.Equal(RideConfigurationType.Sent, sentRide.Type);
        // The SENT ride's summary lists the SENT number from its SentStart and SentEnd items.
        Assert.Equal(new[] { "SENT20250601000101" }, sentRide.SelectedSentSummary);
        Assert.Equal(RideConfigurationType.Tolled, tolledRide.Type);
        Assert.Equal("WX1234A", tolledRide.RideHistoryGeneralRideData.Vehicle.LicensePlate);
        Assert.Equal((new DateTime(2019, 3, 4, 10, 0, 0), TimeSpan.FromHours(1), 3), (tolledRide.StartDate, tolledRide.Duration, tolledRide.RideHistoryEvents.Count));

        filters.StartDate = new DateTime(2019, 4, 1);
        filters.EndDate = new DateTime(2019, 4, 30);
        filters.FilterCommand.Execute();

        Assert.True(list.IsFilterActive);
        // An April period matches no stored ride, yet the filter still counts as active.
        Assert.Empty(list.RideGroups);
    }
}
