using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Microsoft.Maui.ApplicationModel;

#if ANDROID

    using AndroidApp = Android.App;
    using AndroidIntent = Android.Content.Intent;
    using AndroidFlags = Android.Content.ActivityFlags;
    using AndroidPM = Android.OS.PowerManager;
#endif

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public sealed class BatterySettingsService : IBatterySettingsService, IDisposable
{
    private static readonly int OptimizationSettingsPoolingInterval = 1000 * 20;
    private CancellationTokenSource _optimizationSettingsMonitoringTokenSource;
    private bool _lastKnownStatus;

    public void OpenBatterySaverSettings()
    {
        var context = AndroidApp.Application.Context;

        using (var intent = new AndroidIntent("android.settings.IGNORE_BATTERY_OPTIMIZATION_SETTINGS"))
        {
            intent.AddFlags(AndroidFlags.NewTask);
            context.StartActivity(intent);
        }
    }

    public void RegisterBatteryOptimizationSettingsListener(Action<bool> onBatteryOptimizationChanged)
    {
        UnregisterBatteryOptimizationSettingsListener();
        _optimizationSettingsMonitoringTokenSource = new CancellationTokenSource();
        var token = _optimizationSettingsMonitoringTokenSource.Token;

        // Start a task to monitor changes in the battery optimization settings
        _ = Task.Run(async () => MonitorBatteryOptimizationSettingsAsync(onBatteryOptimizationChanged, token), token);
    }

    public void UnregisterBatteryOptimizationSettingsListener()
    {
        try
        {
            // Cancel the monitoring task by using the CancellationTokenSource
            _optimizationSettingsMonitoringTokenSource?.Cancel();
            _optimizationSettingsMonitoringTokenSource?.Dispose();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private async Task MonitorBatteryOptimizationSettingsAsync(Action<bool> onBatteryOptimizationChanged, CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            bool currentStatus = IsBatteryOptimizationIgnored();

            if (currentStatus != _lastKnownStatus)
            {
                _lastKnownStatus = currentStatus;

                // Invoke callback when battery optimization changes
                onBatteryOptimizationChanged?.Invoke(currentStatus);
            }

            // Poll for changes every 20 seconds
            await Task.Delay(OptimizationSettingsPoolingInterval);
        }
    }

    private bool IsBatteryOptimizationIgnored()
    {
        var context = Platform.CurrentActivity ?? AndroidApp.Application.Context;
        var pm = (AndroidPM)context.GetSystemService("power");

        return pm.IsIgnoringBatteryOptimizations(context.PackageName);
    }

    public void Dispose()
    {
        _optimizationSettingsMonitoringTokenSource?.Dispose();
    }
}
