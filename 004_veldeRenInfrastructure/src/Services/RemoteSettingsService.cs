/*
 * Builds four app settings in three layers: constructor defaults, then values stored on the
 * device, then values from remote configuration. Remote values also overwrite the device copy, so
 * the next local read starts from the last remote value. LoadAsync must run before the properties
 * hold anything but defaults; until then they read 500, false, 10 and true. Every read and write
 * sits in its own try block, so one failing setting is logged and the rest still load.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services
{
  [ExcludeFromCodeCoverage]
  public class RemoteSettingsService : IRemoteSettingsService
  {
    private readonly IRemoteConfigurationService _remoteConfigService;
    private readonly ILoggingService _loggingService;
    private readonly ISettings _settings;

    /// <summary>
    /// Keys looked up in remote configuration; the device values come from typed ISettings
    /// properties instead, not from these strings.
    /// </summary>
    private const string EventHubPackageSizeKey = "EventHubPackageSize";
    private const string ShowCo2Key = "ShowCo2";
    private const string DaysSinceTolledEventOutdatedKey = "DaysSinceTolledEventOutdated";
    private const string RemoveOutdatedEventsKey = "RemoveOutdatedEvents";

    /// <summary>
    /// ShowCo2 gets no default here, so it stays false unless a load step sets it.
    /// </summary>
    public RemoteSettingsService(IRemoteConfigurationService remoteConfigurationService,
                                 ILoggingService loggingService,
                                 ISettings settings)
    {
      _remoteConfigService = remoteConfigurationService;
      _loggingService = loggingService;
      _settings = settings;

      // Default values
      EventHubPackageSize = 500;
      DaysSinceTolledEventOutdated = 10;
      RemoveOutdatedEvents = true;
    }

    public int EventHubPackageSize { get; private set; }
    public bool ShowCo2 { get; private set; }
    public int DaysSinceTolledEventOutdated { get; private set; }
    public bool RemoveOutdatedEvents { get; private set; }

    public async Task LoadAsync()
    {
      try
      {
        // A stored value of zero or less is treated as unset: with a saved 0 the property keeps
        // 500.
        int savedThreshold = _settings.EventHubPackageSize;
        if(savedThreshold > 0)
        {
          EventHubPackageSize = savedThreshold;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'EventHubPackageSize' setting from device.");
      }

      try
      {
        // Boolean device values are copied as they are, since there is no unset value to skip for
        // a bool.
        ShowCo2 = _settings.ShowCo2;
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'ShowCo2' setting from device.");
      }

      try
      {
        int savedDays = _settings.DaysSinceTolledEventOutdated;
        if(savedDays > 0)
        {
          DaysSinceTolledEventOutdated = savedDays;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'DaysSinceTolledEventOutdated' setting from device.");
      }

      try
      {
        RemoveOutdatedEvents = _settings.RemoveOutdatedEvents;
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'RemoveOutdatedEvents' setting from device.");
      }

      // retrieve value 'from remote config'
      try
      {
        // Null means the remote service returned no value for the key, which leaves the device or
        // default value in place. Unlike the device read there is no positive-value check, so a
        // remote 0 is applied and saved.
        int? remoteThreshold = await _remoteConfigService.GetIntValueAsync(EventHubPackageSizeKey);
        if(remoteThreshold != null)
        {
          EventHubPackageSize = remoteThreshold.Value;
          // The property is assigned before persisting, so if the write throws the in-memory value
          // still changes and only the error is logged.
          _settings.EventHubPackageSize = remoteThreshold.Value;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'EventHubPackageSize' from remote config.");
      }

      try
      {
        bool? showCo2 = await _remoteConfigService.GetBoolValueAsync(ShowCo2Key);
        if(showCo2 != null)
        {
          ShowCo2 = showCo2.Value;
          _settings.ShowCo2 = showCo2.Value;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'ShowCo2' from remote config.");
      }

      try
      {
        // Same pattern as the package size: the remote value wins over the device value and is
        // written back.
        int? daysSinceTolledEventOutdated = await _remoteConfigService.GetIntValueAsync(
                                              DaysSinceTolledEventOutdatedKey);
        if(daysSinceTolledEventOutdated != null)
        {
          DaysSinceTolledEventOutdated = daysSinceTolledEventOutdated.Value;
          _settings.DaysSinceTolledEventOutdated = daysSinceTolledEventOutdated.Value;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(
          ex,
          "Could not read 'DaysSinceTolledEventOutdated' from remote config.");
      }

      try
      {
        bool? removeOutdatedEvents = await _remoteConfigService.GetBoolValueAsync(RemoveOutdatedEventsKey);
        if(removeOutdatedEvents != null)
        {
          RemoveOutdatedEvents = removeOutdatedEvents.Value;
          _settings.RemoveOutdatedEvents = removeOutdatedEvents.Value;
        }
      }
      catch(Exception ex)
      {
        await _loggingService.LogErrorAsync(ex,
                                            "Could not read 'RemoveOutdatedEvents' from remote config.");
      }
    }
  }
}
