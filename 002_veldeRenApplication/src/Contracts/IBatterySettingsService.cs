/*
 * Opens battery saver settings and registers or unregisters a callback for battery optimization
 * changes.
 */
namespace veldeRen.Application.Contracts;

public interface IBatterySettingsService
{
    void OpenBatterySaverSettings();
    void RegisterBatteryOptimizationSettingsListener(Action<bool> onBatteryOptimizationChanged);
    void UnregisterBatteryOptimizationSettingsListener();
}
