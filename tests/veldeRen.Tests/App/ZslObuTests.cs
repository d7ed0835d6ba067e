/*
 * Tests ZSL OBU monitoring through its view models, using the recording harness. Only a vehicle
 * that holds locators is offered, and starting monitoring registers an activation with the chosen
 * locator in the backend stub. Where the app would navigate between the configuration, the locator
 * choice and InProgress, the test passes the recorded parameters on by hand. Choosing another
 * locator in InProgress keeps the vehicle and saves the new locator in the ride configuration.
 */
using System.Text.Json.Nodes;
using Prism.Navigation;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.ViewModels.ZslObu.Monitoring;
using LocatorChooseVM = veldeRen.ViewModels.ZslObu.Locator.ChooseVM;

namespace veldeRen.Tests.App;

[Collection(nameof(JobViewModels))]
public class ZslObuTests
{
    [Fact]
    public async Task Only_a_vehicle_with_locators_is_offered_and_starting_activates_it_with_the_chosen_locator()
    {
        // The seed's first vehicle holds two locators, the second none.
        using var app = await JobViewModels.StartAsync(seed => seed["vehicles"]![0]!["zslBusinessIdList"] = new JsonArray("ZSL100200300", "ZSL100200301"));
        var configuration = app.Create<ConfigurationVM>();

        // What Home hands over when monitoring is chosen.
        var offered = await app.Get<IZslObuService>().GetVehiclesAvailableForMonitoringAsync();
        // The vehicles come from the service, as Home would pass them under the AvailableVehicles
        // key.
        await configuration.InitializeAsync(new NavigationParameters { { "AvailableVehicles", offered } });

        // Only vehicle 7001 holds locators, so it is the only one offered and is preselected. No
        // locator is preselected.
        Assert.Equal(7001, Assert.Single(configuration.AvailableVehicles).Id);
        Assert.Equal(7001, configuration.SelectedVehicle!.Id);
        Assert.Null(configuration.SelectedLocator);

        // The locator choice, as navigation hands its parameters there and its answer back.
        configuration.ChooseLocatorCommand.Execute();
        var toLocators = Assert.Single(app.CallsOf(nameof(IETollNavigationService.NavigateAsync)));
        Assert.Equal(LocatorChooseVM.NavigationId, toLocators.Arguments[0]);
        var locators = app.Create<LocatorChooseVM>();
        // The locator page is initialized with the parameters that the configuration sent; index 1
        // picks ZSL100200301.
        locators.Initialize((INavigationParameters)toLocators.Arguments[1]);
        locators.SelectedLocator = locators.AvailableLocators[1];
        // The parameters recorded for GoBackAsync carry the choice back, as navigation would hand
        // them to the configuration.
        configuration.OnNavigatedTo((INavigationParameters)Assert.Single(app.CallsOf(nameof(IETollNavigationService.GoBackAsync))).Arguments[0]);

        configuration.StartMonitoringCommand.Execute();
        // Starting asks for a confirmation popup. The first argument recorded for Create is the
        // accept action, and the test runs it directly as if the user had accepted.
        await JobViewModels.WaitUntilAsync(() => app.CallsOf(nameof(IGenericPopupCreator.Create)).Count == 1);
        await ((Func<Task>)app.CallsOf(nameof(IGenericPopupCreator.Create))[0].Arguments[0])();

        Assert.Equal("ZslObuMonitoringInProgress", app.CallsOf(nameof(IETollNavigationService.NavigateAsync)).Last().Arguments[0]);
        // The backend stub must hold one device with one accepted activation for the chosen
        // locator and the vehicle.
        var devices = JsonNode.Parse(await new HttpClient().GetStringAsync(app.Host.BackendUrl + "_test/devices"))!.AsArray();
        var activation = Assert.Single(devices.Single()!["activations"]!.AsArray())!;
        Assert.Equal(("zsl", "ZSL100200301", 7001L, true), ((string)activation["trackingDevice"]!, (string)activation["trackingZslBusinessId"]!,
            (long)activation["vehicleId"]!, (bool)activation["accepted"]!));

        // InProgress shows that locator; choosing the other one there keeps the vehicle and saves it.
        var inProgress = app.Create<InProgressVM>();
        await inProgress.InitializeAsync(new NavigationParameters());
        Assert.Equal("ZSL100200301", inProgress.SelectedLocator);
        // The locator list passed is the vehicle's own, so the choice is limited to its locators.
        inProgress.ChooseLocatorCommand.Execute(inProgress.RideConfiguration.Vehicle.ZslBusinessIdList);
        var back = app.Create<LocatorChooseVM>();
        back.Initialize((INavigationParameters)app.CallsOf(nameof(IETollNavigationService.NavigateAsync)).Last().Arguments[1]);
        back.SelectedLocator = back.AvailableLocators[0];
        inProgress.OnNavigatedTo((INavigationParameters)app.CallsOf(nameof(IETollNavigationService.GoBackAsync)).Last().Arguments[0]);
        // Saving the new locator runs asynchronously, so the test waits until the stored
        // configuration carries it.
        await JobViewModels.WaitUntilAsync(() => app.Get<IRideConfigurationService>().GetRideConfiguration().MonitoringDeviceId == "ZSL100200300");
        Assert.Equal(("ZSL100200300", 7001), (inProgress.SelectedLocator, app.Get<IRideConfigurationService>().GetRideConfiguration().Vehicle.Id));
    }
}
