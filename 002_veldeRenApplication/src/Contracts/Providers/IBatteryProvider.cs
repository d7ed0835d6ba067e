/*
 * Contract for battery level, saver and charging state. Start and stop calls bracket listening for
 * changes, which arrive through BatteryStateChangedEvent.
 */
using veldeRen.Application.EventArgs;

namespace veldeRen.Application.Contracts.Providers;

public interface IBatteryProvider
{
    void StartListeningChanges();

    void StopListeningChanges();

    int GetBatteryPercentage();

    bool IsBatterySaverEnabled();

    event EventHandler<BatteryEventArgs> BatteryStateChangedEvent;
    bool IsBatteryCharging();
}
