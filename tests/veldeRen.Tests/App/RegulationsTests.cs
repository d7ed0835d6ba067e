/*
 * Runs two checks against the fully started app. The first drives the remote config from a JSON
 * file named by the FIREBASE_REMOTE_CONFIG variable. It rewrites that file between checks to see
 * when the regulations and app versions count as newer. The second makes the backend fail one
 * registration call. It then checks that the Error page's button repeats the call and reaches the
 * configuration-complete page.
 */
using System.Text.Json.Nodes;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.ViewModels.Common;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class RegulationsTests
{
    /// <summary>Writes the remote config console (stubs/Plugin.Firebase) the app reads under its REMOTE_CONFIG_NAME.</summary>
    private static void WriteConsole(string path, string regulationsVersion, string latestVersion, string criticalVersion) =>
        File.WriteAllText(path, new JsonObject
        {
            ["veldeRen_config"] = new JsonObject
            {
                ["CurrentRegulationAndPolicy"] = new JsonObject { ["Version"] = regulationsVersion },
                ["Android"] = new JsonObject { ["latestVersion"] = latestVersion, ["criticalVersion"] = criticalVersion }
            }
        }.ToJsonString());

    [Fact]
    public async Task Raised_regulations_and_app_versions_in_remote_config_are_found_newer()
    {
        using var host = new AppHost();
        var console = Path.Combine(host.DataFolder, "remote-config.json");
        WriteConsole(console, "1.0.0", "1", "1");
        // The variable is process-wide, so it is set before StartAsync and cleared in finally,
        // whether or not the test fails.
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", console);
        try
        {
            await host.StartAsync();
            // With the accepted version at 1.0.9 and the console at 1.0.0, no newer regulations
            // exist.
            host.Resolve<ISettings>().AcceptedRegulationsFilename = "1.0.9";
            var regulations = host.Resolve<IRegulationsService>();
            var versions = host.Resolve<IAppVersionCheckService>();

            Assert.False(await regulations.IsNewRegulationsExistsAsync());
            Assert.False((await versions.IsNewVersionExistsAsync()).IsNewVersionExists);

            // Versions compare part by part as numbers: 1.0.10 is newer than 1.0.9.
            WriteConsole(console, "1.0.10", "2", "1");
            // The file is rewritten without restarting the app, so this check reads the console
            // again and now sees 1.0.10.
            Assert.True(await regulations.IsNewRegulationsExistsAsync());
            var latest = await versions.IsNewVersionExistsAsync();
            Assert.True(latest.IsNewVersionExists);
            // latestVersion is 2 but criticalVersion is still 1, so the update counts as newer but
            // not critical.
            Assert.False(latest.IsVersionCritical);

            WriteConsole(console, "1.0.10", "2", "2");
            // Raising criticalVersion to 2 makes the same update critical.
            Assert.True((await versions.IsNewVersionExistsAsync()).IsVersionCritical);
        }
        finally
        {
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);
        }
    }

    [Fact]
    public async Task The_error_page_after_a_server_error_runs_the_failed_call_again()
    {
        using var host = new AppHost();
        await host.StartAsync();
        // Asks the test backend to fail the next call to /api/register once (count=1).
        await new HttpClient().PostAsync(host.BackendUrl + "_test/fail?path=/api/register&count=1", null);

        await host.Resolve<IBackendInitializationHelper>().PerformBackendInitializationAsync("ConfigurationComplete", CancellationToken.None);
        await host.WaitForPageAsync<Views.Common.Error>();
        // The failed registration left no device on the backend.
        Assert.Empty(await host.BackendDevicesAsync());

        // The retry button repeats the failed call, which now succeeds because the one failure is
        // used up.
        host.ViewModel<ErrorVM>().ButtonCommand.Execute();

        await host.WaitForPageAsync<Views.Configuration.ConfigurationComplete>();
        Assert.Single(await host.BackendDevicesAsync());
    }
}
