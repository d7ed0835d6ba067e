/*
 * Checks whether the app is running in an environment it refuses, and toggles the keep-screen-on
 * flag. IsApplicationEnvironmentUnsafe skips every check when the DEVELOPMENT_PHASE setting is
 * true. Otherwise it tries, in order, an attached debugger, emulator traits, known root file
 * paths, known root packages and a test-keys build tag. The first positive check logs a
 * security_violation analytics event with the rule name and device id, then returns true, and the
 * later checks do not run.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Common.Interfaces;
using Microsoft.Maui.Maps.Handlers;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class DeviceInfoProvider : IDeviceInfoProvider
{
    private IAppSettingsService _appSettingsService;
    private IAnalyticsService _analyticsService;
    private IDeviceIdService _deviceIdService;
    private IMainThread _mainThread;

    public DeviceInfoProvider(
        IAppSettingsService appSettingsService,
        IAnalyticsService analyticsService,
        IDeviceIdService deviceIdService,
        IMainThread mainThread
    )
    {
        _appSettingsService = appSettingsService;
        _analyticsService = analyticsService;
        _deviceIdService = deviceIdService;
        _mainThread = mainThread;
    }

    /// <summary>
    /// The assignment to DeviceDisplay.KeepScreenOn goes through IMainThread, so it runs on the
    /// main thread whichever thread calls this.
    /// </summary>
    public void SetKeepScreenOn(bool value)
        => _mainThread.Invoke(() => DeviceDisplay.KeepScreenOn = value);

    public bool IsApplicationEnvironmentUnsafe()
    {
        // bool.Parse accepts only true or false, ignoring case and surrounding whitespace; a
        // missing or different value throws instead of defaulting.
        var isInDevelopmentPhase = bool.Parse(_appSettingsService.GetConfigValue("DEVELOPMENT_PHASE"));

        if (isInDevelopmentPhase)
        {
            return false;
        }

        if (IsDebugOn())
        {
            _analyticsService.LogEvent("security_violation", ("broken_rules", "attachedDebugger"), ("device_id", _deviceIdService.GetDeviceId()));
            return true;
        }

        if (IsCurrentDeviceEmulated())
        {
            _analyticsService.LogEvent("security_violation", ("broken_rules", "emulator"), ("device_id", _deviceIdService.GetDeviceId()));
            return true;
        }

        if (AreRootFilesPresent())
        {
            _analyticsService.LogEvent("security_violation", ("broken_rules", "jailbreak"), ("device_id", _deviceIdService.GetDeviceId()));
            return true;
        }

        // The root-package and test-build checks log the same jailbreak rule, and || skips the
        // getprop call once a package has matched.
        if (IsAnyRootPackagePresent() || IsTestBuildTagPresent())
        {
            _analyticsService.LogEvent("security_violation", ("broken_rules", "jailbreak"), ("device_id", _deviceIdService.GetDeviceId()));
            return true;
        }

        return false;
    }

    private static bool IsDebugOn()
    {
        return System.Diagnostics.Debugger.IsAttached;
    }

    public bool IsTestBuildTagPresent()
    {
        // Runs the getprop tool for ro.build.tags, reads all of its output, then waits for it to
        // exit before matching.
        using var process = new System.Diagnostics.Process();
        process.StartInfo.FileName = "getprop";
        process.StartInfo.Arguments = "ro.build.tags";
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.CreateNoWindow = true;
        process.Start();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // The comparison mode comes from the shared settings, so whether the test-keys match is
        // case-sensitive depends on that configuration.
        return output.Contains("test-keys", global::Components.MAUI.Settings.Settings.StringComparisonType);
    }

    private bool IsAnyRootPackagePresent()
    {
        // Any stops at the first installed package, and each candidate it tries starts its own pm
        // process.
        return new[]
        {
            "com.noshufou.android.su",
            "com.thirdparty.superuser",
            "eu.chainfire.supersu",
            "com.koushikdutta.superuser",
            "com.zachspong.temprootremovejb",
            "com.ramdroid.appquarantine"
        }.Any(IsPackageInstalled);
    }

    private bool IsPackageInstalled(string packageName)
    {
        // Lists every installed package and does a plain substring test, so a longer package name
        // that contains packageName also counts as a match.
        using var process = new System.Diagnostics.Process();
        process.StartInfo.FileName = "pm";
        process.StartInfo.Arguments = "list packages";
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.CreateNoWindow = true;
        process.Start();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Contains(packageName, global::Components.MAUI.Settings.Settings.StringComparisonType);
    }

    private bool AreRootFilesPresent()
    {
        string[] paths =
        {
            "/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su",
            "/data/local/bin/su", "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su", "/su/bin/su"
        };
        // File.Exists returns false rather than throwing when a path can't be checked, so
        // locations it cannot read count as absent.
        return paths.Any(System.IO.File.Exists);
    }

    private bool IsCurrentDeviceEmulated()
    {
        // One trait is enough: desktop idiom, a virtual device type, or a model name containing
        // emulator, sdk or arm64 in any letter case.
        return DeviceInfo.Current.Idiom == DeviceIdiom.Desktop ||
               DeviceInfo.Current.DeviceType == DeviceType.Virtual ||
               DeviceInfo.Current.Model.Contains("emulator", StringComparison.CurrentCultureIgnoreCase) ||
               DeviceInfo.Current.Model.Contains("sdk", StringComparison.CurrentCultureIgnoreCase) ||
               DeviceInfo.Current.Model.Contains("arm64", StringComparison.CurrentCultureIgnoreCase);
    }
}
