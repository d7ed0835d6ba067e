/*
 * Drives the app on an AppHost from a fresh install to Home, then checks the seeded vehicles,
 * switching vehicles, how the loader popup behaves after being closed outside its service, and
 * that the chosen vehicle is still current after a restart. SetUpToHomeAsync and WaitUntilAsync
 * are internal static, so other tests can reach Home the same way.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Models;
using veldeRen.Navigation.Interfaces;
using veldeRen.ViewModels;
using veldeRen.ViewModels.Common;
using veldeRen.ViewModels.Configuration;
using veldeRen.ViewModels.Vehicle;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class HomeTests
{
    /// <summary>A fresh install set up without security, up to Home.</summary>
    internal static async Task<HomeVM> SetUpToHomeAsync(AppHost host)
    {
        await host.StartAsync();
        host.ViewModel<AppInfoVM>().SkipCommand.Execute();
        await host.WaitForPageAsync<Views.Configuration.RegulationsAndSecurity>();
        var regulations = host.ViewModel<RegulationsAndSecurityVM>();
        regulations.RegulationsAccepted = true;
        regulations.SkipConfigurationCommand.Execute();
        await host.WaitForPageAsync<Views.Configuration.ConfigurationComplete>();
        // Home refreshes the status on arrival; the tests go on once that refresh has landed.
        var refreshed = false;
        // The handler is attached before the continue command runs, so a status refresh fired
        // during navigation to Home is not missed.
        host.Resolve<IBackendCommunicationHelper>().StatusChanged += (_, _) => refreshed = true;
        host.ViewModel<ConfigurationCompleteVM>().ContinueWithoutAssociationCommand.Execute();
        await host.WaitForPageAsync<Views.Home>();
        await WaitUntilAsync(() => refreshed);
        return host.ViewModel<HomeVM>();
    }

    internal static async Task WaitUntilAsync(Func<bool> condition)
    {
        // Polls every 100 ms for up to 200 rounds, about 20 seconds, then asserts once more, so a
        // condition that never becomes true fails the test.
        for (var i = 0; i < 200 && !condition(); i++) await Task.Delay(100);
        Assert.True(condition());
    }

    [Fact]
    public async Task Home_shows_the_seeded_vehicle_and_the_chosen_one_survives_a_restart()
    {
        using var host = new AppHost();
        var home = await SetUpToHomeAsync(host);

        Assert.Equal("WX1234A", home.ApplicationContext.CurrentVehicle.LicensePlateNumber);
        Assert.Equal(150.00, (double)home.ApplicationContext.CurrentVehicle.BillingAccount.BalanceInfo.Value);

        home.ChangeVehicleCommand.Execute();
        await host.WaitForPageAsync<Views.Vehicle.Choose>();
        var choose = host.ViewModel<ChooseVM>();
        Assert.Equal(["WX1234A", "KR5678B"], choose.Vehicles.Select(v => v.LicensePlateNumber));
        // Index 1 is KR5678B, the second vehicle in the order asserted above; the restart below
        // expects this choice.
        choose.SelectedVehicle = choose.Vehicles[1];

        // A loader closed another way (the error page's PopAllAsync, the back button) is shown again on the next call.
        var loader = host.Resolve<ILoadingPopupService>();
        var popups = host.Resolve<IETollPopupNavigationService>();
        await loader.ShowLoaderAsync(new LoadingPopupModel { Message = "Ładowanie" });
        // Closes the loader behind the loader service's back, as the error page does.
        await popups.PopAllAsync();
        await loader.HideLoaderAsync();
        await loader.ShowLoaderAsync(new LoadingPopupModel { Message = "Ładowanie" });
        // Exactly one popup may be on the stack, and it must be the loader.
        Assert.IsType<Popups.Loading.LoadingPopup>(Assert.Single(popups.PopupStack));

        // The second host reuses the first host's backend and data folder, so whatever the first
        // run stored is read again and startup goes straight to Home.
        using var restarted = new AppHost(host.Backend, host.DataFolder);
        await restarted.StartAsync();
        await restarted.WaitForPageAsync<Views.Home>();
        Assert.Equal("KR5678B", restarted.Resolve<IApplicationContext>().CurrentVehicle?.LicensePlateNumber);
    }
}
