/*
 * Opens this app's page in the device's system settings through the MAUI app info API.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Microsoft.Maui.ApplicationModel;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class DeviceSettingsService : IDeviceSettingsService
{
    public void OpenAppSettings()
    {
        AppInfo.Current.ShowSettingsUI();
    }
}
