/*
 * An immutable event payload with the device battery state, whether battery saver is on and the
 * battery percentage, all set once in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.EventArgs;

[ExcludeFromCodeCoverage]
public class BatteryEventArgs : System.EventArgs
{
    public DeviceBatteryState DeviceBatteryState { get; }
    public bool IsBatterySaverEnabled { get; }
    /// <summary>
    /// Stored exactly as passed; the constructor applies no range check to the percentage.
    /// </summary>
    public int BatteryPercentage { get; }

    public BatteryEventArgs(DeviceBatteryState deviceBatteryState, bool isBatterySaverEnabled, int batteryPercentage)
    {
        BatteryPercentage = batteryPercentage;
        DeviceBatteryState = deviceBatteryState;
        IsBatterySaverEnabled = isBatterySaverEnabled;
    }
}
