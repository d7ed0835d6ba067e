/*
 * Keeps the user's recent vehicle as serialized text in settings, with its trailer flag, and keeps
 * it in line with the vehicles of each backend status. Every change raises RecentVehicleChanged.
 * Switching to another vehicle or losing all vehicles also shows a popup, and its result is kept
 * in a flag. TryNotifyUserOfRecentVehicleChangedAsync can then repeat a popup that returned false.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.EventArgs;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Infrastructure.Providers;

public class RecentVehicleProvider : IRecentVehicleProvider
{
    private readonly ISettings _settings;
    private readonly ISerializationProvider _serializationProvider;
    private readonly IRecentVehiclePopupsService _recentVehiclePopupsService;

    public RecentVehicleProvider(ISettings settings, ISerializationProvider serializationProvider, IRecentVehiclePopupsService recentVehiclePopupsService)
    {
        _settings = settings;
        _serializationProvider = serializationProvider;
        _recentVehiclePopupsService = recentVehiclePopupsService;
    }

    public EventHandler<RecentVehicleChangedEventArgs> RecentVehicleChanged { get; set; }
    /// <summary>
    /// Hold the result of the last popup shown; TryNotifyUserOfRecentVehicleChangedAsync shows the
    /// popup again while a flag is false. Nothing is pending before the first change.
    /// </summary>
    public bool UserNotifiedRecentVehicleChanged { get; set; } = true;
    /// <summary>
    /// Pairs with the popup for a cleared vehicle the way the flag above pairs with the
    /// other-vehicle popup.
    /// </summary>
    public bool UserNotifiedRecentVehicleIsNull { get; set; } = true;

    public async Task SetRecentVehicleAsync(StatusResult statusResult)
    {
        if (statusResult == null)
        {
            return;
        }

        // With no stored vehicle, the first status vehicle is taken without a popup. If the status
        // list is empty, nothing changes.
        if (string.IsNullOrWhiteSpace(_settings.RecentVehicle))
        {
            if (statusResult.Vehicles.Any())
            {
                Vehicle vehicle = statusResult.Vehicles[0];
                _settings.RecentVehicle = _serializationProvider.Serialize(vehicle);
                _settings.RecentTravelingWithTrailer = vehicle.TollCategoryIncreaseFlag;
                RecentVehicleChanged?.Invoke(this, new RecentVehicleChangedEventArgs { Vehicle = vehicle });
            }
        }
        else if (!statusResult.Vehicles.Any())
        {
            // A stored vehicle with no vehicles in the status clears the setting and resets the
            // trailer flag before the popup.
            _settings.RecentVehicle = null;
            _settings.RecentTravelingWithTrailer = false;
            RecentVehicleChanged?.Invoke(this, new RecentVehicleChangedEventArgs { Vehicle = null });
            UserNotifiedRecentVehicleIsNull = await _recentVehiclePopupsService.ShowRecentVehicleChangedToNullAsync();
        }
        else
        {
            Vehicle recentVehicle = _serializationProvider.Deserialize<Vehicle>(_settings.RecentVehicle);
            // Matching is by Id only. A found vehicle replaces the stored copy, so details that
            // changed on the backend are saved.
            Vehicle vehicleInStatus = statusResult.Vehicles.FirstOrDefault(x => recentVehicle != null && x.Id == recentVehicle.Id);

            if (vehicleInStatus != null)
            {
                _settings.RecentVehicle = _serializationProvider.Serialize(vehicleInStatus);
                _settings.RecentTravelingWithTrailer = vehicleInStatus.TollCategoryIncreaseFlag;
                RecentVehicleChanged?.Invoke(this, new RecentVehicleChangedEventArgs { Vehicle = vehicleInStatus, IsRecentVehicleUpdated = true });
            }
            else if (recentVehicle != null && statusResult.Vehicles.Any() && statusResult.Vehicles.All(x => x.Id != recentVehicle.Id))
            {
                // Here Vehicles is non-empty and no Id matched, so only stored text that
                // deserializes to null skips this switch. Example: stored Id 7 and status Ids 3
                // and 5, so vehicle 3 becomes recent and the popup is shown.
                Vehicle vehicle = statusResult.Vehicles[0];
                _settings.RecentVehicle = _serializationProvider.Serialize(vehicle);
                _settings.RecentTravelingWithTrailer = vehicle.TollCategoryIncreaseFlag;
                RecentVehicleChanged?.Invoke(this, new RecentVehicleChangedEventArgs { Vehicle = vehicle, IsRecentVehicleChanged = true });
                UserNotifiedRecentVehicleChanged = await _recentVehiclePopupsService.ShowRecentVehicleChangedToOtherVehicleAsync();
            }
        }
    }

    public void SetRecentVehicle(Vehicle vehicle)
    {
        // Unlike SetRecentVehicleAsync, this method serializes and writes the vehicle even when it
        // is null. A null vehicle leaves the trailer flag unchanged, and no popup is shown.
        _settings.RecentVehicle = _serializationProvider.Serialize(vehicle);

        if (vehicle != null)
        {
            _settings.RecentTravelingWithTrailer = vehicle.TollCategoryIncreaseFlag;
        }

        RecentVehicleChanged?.Invoke(this, new RecentVehicleChangedEventArgs { Vehicle = vehicle, IsRecentVehicleChanged = true });
    }

    public Vehicle GetCurrentVehicle()
    {
        string vehicleJson = _settings.RecentVehicle;
        // Null or empty text means there is no recent vehicle.
        return !string.IsNullOrEmpty(vehicleJson)
            ? _serializationProvider.Deserialize<Vehicle>(vehicleJson) : null;
    }

    public async Task TryNotifyUserOfRecentVehicleChangedAsync()
    {
        // Each pending popup is repeated once, and its flag is set to true whatever the second
        // popup returns.
        if (!UserNotifiedRecentVehicleChanged)
        {
            await _recentVehiclePopupsService.ShowRecentVehicleChangedToOtherVehicleAsync();
            UserNotifiedRecentVehicleChanged = true;
        }

        if (!UserNotifiedRecentVehicleIsNull)
        {
            await _recentVehiclePopupsService.ShowRecentVehicleChangedToNullAsync();
            UserNotifiedRecentVehicleIsNull = true;
        }
    }
}
