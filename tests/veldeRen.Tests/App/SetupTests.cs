/*
 * Walks a fresh install through the setup pages, from the info slides to ConfigurationComplete. It
 * then checks that the backend stub holds exactly one registered device, whose applicationId
 * equals the business number the app stored.
 */
using veldeRen.Application.Contracts;
using veldeRen.ViewModels.Common;
using veldeRen.ViewModels.Configuration;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class SetupTests
{
    [Fact]
    public async Task A_fresh_install_set_up_with_PIN_and_password_is_registered_with_the_backend()
    {
        using var host = new AppHost();
        await host.StartAsync();

        var appInfo = host.ViewModel<AppInfoVM>();
        // Three NextInfo steps move past the introductory slides to the regulations page.
        for (var slide = 0; slide < 3; slide++) appInfo.NextInfoCommand.Execute();
        await host.WaitForPageAsync<Views.Configuration.RegulationsAndSecurity>();

        var regulations = host.ViewModel<RegulationsAndSecurityVM>();
        regulations.RegulationsAccepted = true;
        regulations.SetPinCommand.Execute();
        // The PIN is entered twice on two separate SetPin page instances, so the second wait looks
        // for a SetPin page that is not the first one.
        var firstPin = await host.WaitForPageAsync<Views.Configuration.SetPin>();
        host.ViewModel<SetPinVM>().Pin = "1357";
        await host.WaitForPageAsync(p => p is Views.Configuration.SetPin && p != firstPin);
        host.ViewModel<SetPinVM>().Pin = "1357";
        await host.WaitForPageAsync<Views.Configuration.SetPassword>();

        var password = host.ViewModel<SetPasswordVM>();
        password.Password = "tajne123";
        // A retry that differs from the password sets PasswordRetryError and keeps the user on
        // SetPassword.
        password.PasswordRetry = "tajne124";
        password.SetPasswordCommand.Execute();
        Assert.True(password.PasswordRetryError);
        Assert.IsType<Views.Configuration.SetPassword>(host.CurrentPage);

        password.PasswordRetry = "tajne123";
        password.SetPasswordCommand.Execute();
        await host.WaitForPageAsync<Views.Configuration.ConfigurationComplete>();

        // Assert.Single fails unless setup registered exactly one device.
        var device = Assert.Single(await host.BackendDevicesAsync())!;
        Assert.Equal((string)device["applicationId"]!, host.Resolve<ISettings>().BusinessNumber);
    }
}
