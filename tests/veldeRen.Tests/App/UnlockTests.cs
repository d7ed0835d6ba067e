/*
 * Checks PIN unlocking through the Authentication page. A right PIN opens Home, and a wrong one
 * sets AuthenticationError. Three wrong ones set a lock that refuses even the right PIN. When the
 * stored lock time runs out while the page is open, the right PIN works again. The install is
 * configured directly through IUserContext rather than through the setup pages.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels.Security;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class UnlockTests
{
    private static async Task<AuthenticationVM> OpenAuthenticationAsync(AppHost host)
    {
        // Clearing the stack makes Authentication the only page, as at app start.
        await host.Resolve<IETollNavigationService>().NavigateAsync("Authentication", clearNavigationStack: true);
        await host.WaitForPageAsync<Views.Security.Authentication>();
        return host.ViewModel<AuthenticationVM>();
    }

    /// <summary>
    /// Sets the PIN and submits it, as typing the digits would.
    /// </summary>
    private static void Enter(AuthenticationVM authentication, string pin)
    {
        authentication.PinValue = pin;
        authentication.PinSubmitCommand.Execute();
    }

    [Fact]
    public async Task The_right_PIN_opens_Home_a_wrong_one_is_refused_and_three_wrong_ones_lock_even_the_right_one_until_the_lock_runs_out()
    {
        using var host = new AppHost();
        await host.StartAsync();
        // A configured install: registered (as setup leaves it), with a PIN and a password.
        await host.Resolve<IBackendCommunicationHelper>().SetInitialConnectionAsync(CancellationToken.None);
        var userContext = host.Resolve<IUserContext>();
        userContext.SetPin("1357");
        userContext.SetPassword("tajne123");

        var authentication = await OpenAuthenticationAsync(host);
        // Reset pin, then the NavBar's back (MAUI's own pop): Authentication holds the hardware back again.
        authentication.ResetPinCommand.Execute();
        await host.WaitForPageAsync<Views.Security.PinReset.ProvidePassword>();
        await host.CurrentPage.Navigation.PopAsync();
        // Any popups that the reset flow left open are closed, so they cannot take the next input.
        await host.Resolve<IETollPopupNavigationService>().PopAllAsync();
        // After the back navigation, Authentication must hold a hardware back action again.
        Assert.NotNull(host.Resolve<IPageBehaviorService>().GetCurrentBackButtonAction());
        Enter(authentication, "2468");
        Assert.True(authentication.AuthenticationError);
        Assert.False(authentication.AuthenticationLocked);
        Enter(authentication, "1357");
        await host.WaitForPageAsync<Views.Home>();

        authentication = await OpenAuthenticationAsync(host);
        // Three wrong PINs in a row set the lock. The right PIN entered after that is refused, and
        // the page stays on Authentication.
        for (var attempt = 0; attempt < 3; attempt++) Enter(authentication, "2468");
        Assert.True(authentication.AuthenticationLocked);
        Enter(authentication, "1357");
        // Gives any navigation that the right PIN might start half a second to happen before the
        // page is checked.
        await Task.Delay(500);
        Assert.IsType<Views.Security.Authentication>(host.CurrentPage);
        Assert.True(authentication.AuthenticationLocked);

        // A lock (brought to a second) runs out with the page open: the right PIN then opens Home.
        host.Resolve<ISettings>().PinAuthenticationLockDateTime = DateTime.Now.AddSeconds(1);
        authentication = await OpenAuthenticationAsync(host);
        await Task.Delay(1500);
        Enter(authentication, "1357");
        await host.WaitForPageAsync<Views.Home>();
    }
}
