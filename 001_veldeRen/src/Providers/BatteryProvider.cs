/*
 * Turns MAUI battery events and the Android battery-optimization setting into one
 * BatteryStateChangedEvent that carries the battery state, a saver flag and the charge percentage.
 * StartListeningChanges subscribes to charge and energy-saver events and registers a settings
 * listener; StopListeningChanges undoes all three. The cached _isBatteryOptimizationIgnored flag
 * is refreshed on construction, on start and by the listener, and it gates energy-saver
 * notifications. The saver flag in each event comes from the battery-optimization exemption, not
 * from the energy-saver status.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.OS;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.EventArgs;
using veldeRen.Domain.Enums;
using DeviceBatteryState = veldeRen.Domain.Enums.DeviceBatteryState;
using BatteryState = Microsoft.Maui.Devices.BatteryState;
namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class BatteryProvider : IBatteryProvider
{
    private readonly global::veldeRen.Application.Contracts.IBatterySettingsService _batterySettingsService;
    /// <summary>
    /// Cached copy of the PowerManager exemption; while it is true, energy-saver changes raise no
    /// event.
    /// </summary>
    private bool _isBatteryOptimizationIgnored;
    /// <summary>
    /// Guards StartListeningChanges so that repeated calls add no duplicate handlers or listeners.
    /// </summary>
    private bool _isListening;

    public BatteryProvider(global::veldeRen.Application.Contracts.IBatterySettingsService batterySettingsService)
    {
        _batterySettingsService = batterySettingsService;
        _isBatteryOptimizationIgnored = IsBatteryOptimizationIgnored();
    }

    public event EventHandler<BatteryEventArgs> BatteryStateChangedEvent;

    protected virtual void OnBatteryStateChangedEvent(BatteryEventArgs e)
    {
        BatteryStateChangedEvent?.Invoke(this, e);
    }

    public void StartListeningChanges()
    {
        if (_isListening)
        {
            return;
        }

        Battery.Default.BatteryInfoChanged += Battery_BatteryInfoChanged;
        Battery.Default.EnergySaverStatusChanged += Battery_EnergySaverStatusChanged;
        _isBatteryOptimizationIgnored = IsBatteryOptimizationIgnored();
        // When the exemption is revoked, a synthetic energy-saver On change is pushed through the
        // handler. The flag was set to false just before, so the handler raises a
        // BatteryStateChangedEvent at once.
        _batterySettingsService.RegisterBatteryOptimizationSettingsListener(isIgnoring =>
        {
            _isBatteryOptimizationIgnored = isIgnoring;
            if (!isIgnoring)
            {
                Battery_EnergySaverStatusChanged(null, new EnergySaverStatusChangedEventArgs(EnergySaverStatus.On));
            }
        });
        _isListening = true;
    }

    public void StopListeningChanges()
    {
        // Runs whether or not listening was started; clearing the flag lets a later
        // StartListeningChanges subscribe again.
        Battery.Default.BatteryInfoChanged -= Battery_BatteryInfoChanged;
        Battery.Default.EnergySaverStatusChanged -= Battery_EnergySaverStatusChanged;
        _batterySettingsService.UnregisterBatteryOptimizationSettingsListener();
        _isListening = false;
    }

    /// <summary>
    /// ChargeLevel runs from 0 to 1 and the cast truncates, so 0.567 gives 56, not 57.
    /// </summary>
    public int GetBatteryPercentage() => (int)(Battery.Default.ChargeLevel * 100);
    /// <summary>
    /// True whenever the app is not exempt from battery optimization. The value is queried live
    /// from PowerManager, not taken from the cached flag.
    /// </summary>
    public bool IsBatterySaverEnabled() => !IsBatteryOptimizationIgnored();

    public bool IsBatteryCharging()
    {
        var powerSource = Battery.Default.PowerSource;
        // Only USB, AC and wireless sources count as charging; running on battery or with no
        // source reports false.
        return powerSource is BatteryPowerSource.Usb or BatteryPowerSource.AC or BatteryPowerSource.Wireless;
    }

    private void Battery_BatteryInfoChanged(object sender, BatteryInfoChangedEventArgs e)
    {
        // Unlike the energy-saver handler, this one raises the event on every battery info change,
        // even while the exemption is set.
        global::veldeRen.Domain.Enums.DeviceBatteryState batteryState = GetDeviceBatteryState(e.State);
        bool isBatterySaverEnabled = IsBatterySaverEnabled();
        int batteryPercentage = GetBatteryPercentage();
        OnBatteryStateChangedEvent(new BatteryEventArgs(batteryState, isBatterySaverEnabled, batteryPercentage));
    }

    private global::veldeRen.Domain.Enums.DeviceBatteryState GetDeviceBatteryState(BatteryState state)
    {
        // Each MAUI state maps one-to-one; any value outside the listed cases falls back to
        // Unknown.
        return state switch
        {
            BatteryState.Charging => DeviceBatteryState.Charging,
            BatteryState.Full => DeviceBatteryState.Full,
            BatteryState.Discharging => DeviceBatteryState.Discharging,
            BatteryState.NotCharging => DeviceBatteryState.NotCharging,
            BatteryState.NotPresent => DeviceBatteryState.NotPresent,
            BatteryState.Unknown => DeviceBatteryState.Unknown,
            _ => DeviceBatteryState.Unknown
        };
    }

    private void Battery_EnergySaverStatusChanged(object sender,
        EnergySaverStatusChangedEventArgs args)
    {
        // While the app is exempt, energy-saver changes are dropped here, including the synthetic
        // one from the settings listener.
        if (_isBatteryOptimizationIgnored)
        {
            return;
        }

        // The incoming args are ignored; the event is rebuilt from current Battery.Default
        // readings, with the same truncated percentage as GetBatteryPercentage.
        var eventArgs = new BatteryEventArgs(
            GetDeviceBatteryState(Battery.Default.State),
            IsBatterySaverEnabled(),
            (int)(Battery.Default.ChargeLevel * 100));
        OnBatteryStateChangedEvent(eventArgs);
    }

    private bool IsBatteryOptimizationIgnored()
    {
        // Falls back to the application context when no activity is current, so the check also
        // works without a foreground activity.
        var context = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity
                      ?? global::Android.App.Application.Context;
        var powerManager = (PowerManager)context.GetSystemService(Context.PowerService);

        return powerManager.IsIgnoringBatteryOptimizations(context.PackageName);
    }
}
