/*
 * Keeps the ride configuration as serialized text in settings, so edits to an object returned by
 * GetRideConfiguration are only stored when it is passed back to SetRideConfiguration. The four
 * flags are plain in-memory properties and are not stored.
 */
using System;

using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Infrastructure.Services
{
  public class RideConfigurationService : IRideConfigurationService
  {
    private readonly ISettings _settings;
    private readonly ISerializationProvider _serializationProvider;

    public RideConfigurationService(ISettings settings,
                                    ISerializationProvider serializationProvider)
    {
      _settings = settings;
      _serializationProvider = serializationProvider;
    }

    public bool LightMode { get; set; }
    public bool TargetIsSent { get; set; }
    public bool IsTolled { get; set; }
    public bool IsSent { get; set; }

    public RideConfiguration GetRideConfiguration()
    {
      return _serializationProvider.Deserialize<RideConfiguration>(_settings.RideCoordinatorConfiguration);
    }

    public void SetRideConfiguration(RideConfiguration rideConfiguration)
    {
      _settings.RideCoordinatorConfiguration = _serializationProvider.Serialize(rideConfiguration);
      // Subscribers are notified after the new text is stored, so reading the configuration inside
      // a handler sees the update.
      RideConfigurationChanged?.Invoke(this, rideConfiguration);
    }

    /// <summary>
    /// A settable delegate property rather than an event, so assigning it with = replaces all
    /// earlier handlers.
    /// </summary>
    public EventHandler<RideConfiguration> RideConfigurationChanged { get; set; }
  }
}
