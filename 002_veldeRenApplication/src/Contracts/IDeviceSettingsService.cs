/*
 * Opens the device's settings page for this application.
 */
namespace veldeRen.Application.Contracts;

public interface IDeviceSettingsService
{
    void OpenAppSettings();
}
