/*
 * Backs the ongoing-ride map. RefreshCommand runs InitData, which reads the starting location and
 * the last known location, sets the labels and visibility flags, rebuilds the line and computes a
 * region that frames the points. The command then refills Pins from ActualStartingLocation and
 * Rides. Those properties, MapLine and MapRegion are the state shared between the two steps, so
 * Pins reflects the positions only after a refresh.
 */
using System.Collections.ObjectModel;
using Components.MAUI.Localization;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Maps;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Model.Common.Map;
using Location = Microsoft.Maui.Devices.Sensors.Location;

namespace veldeRen.ViewModels.Ride;

/// <summary>
/// Map of the running ride: where it started and the last position the app collected, joined by
/// a line.
/// </summary>
public class OngoingRideMapVM : VeldeRenBindableBase
{
    /// <summary>
    /// Half-width of the shown region around the positions, in degrees.
    /// </summary>
    private const double RegionMarginDegrees = 0.02;

    private readonly IStartingLocationProvider _startingLocationProvider;
    private readonly ILastLocationProvider _lastLocationProvider;
    private readonly IRideService _rideService;

    /// <summary>
    /// The dash placeholders stay until the matching position is read; a later read without that
    /// position keeps the previous text.
    /// </summary>
    private string _startingLocationDateTime = "-";
    private string _startingLocationName;
    private string _currentLocationDateTime = "-";
    private bool _isStartLocationVisible;
    private bool _isCurrentLocationVisible;
    private MapSpan _mapRegion;

    public string StartingLocationDateTime
    {
        get => _startingLocationDateTime;
        set => SetProperty(ref _startingLocationDateTime, value);
    }

    public string StartingLocationName
    {
        get => _startingLocationName;
        set => SetProperty(ref _startingLocationName, value);
    }

    public string CurrentLocationDateTime
    {
        get => _currentLocationDateTime;
        set => SetProperty(ref _currentLocationDateTime, value);
    }

    public bool IsStartLocationVisible
    {
        get => _isStartLocationVisible;
        set => SetProperty(ref _isStartLocationVisible, value);
    }

    public bool IsCurrentLocationVisible
    {
        get => _isCurrentLocationVisible;
        set => SetProperty(ref _isCurrentLocationVisible, value);
    }

    /// <summary>
    /// Set only when a starting location is read and not cleared otherwise, so it keeps the last
    /// start found.
    /// </summary>
    public Location ActualStartingLocation { get; private set; }

    /// <summary>
    /// Latitude span that keeps both positions in sight; the landscape map uses it for its region.
    /// </summary>
    public double ActualMapCenter { get; private set; }

    public MapSpan MapRegion
    {
        get => _mapRegion;
        set => SetProperty(ref _mapRegion, value);
    }

    public Polyline MapLine { get; private set; } = new() { StrokeWidth = 4 };

    /// <summary>
    /// The collected positions, latest first.
    /// </summary>
    public IList<MapLocation> Rides { get; private set; } = new List<MapLocation>();

    public ObservableCollection<MapLocation> Pins { get; } = [];

    public ApplicationCommand RefreshCommand { get; }

    /// <summary>
    /// Pins stays empty until RefreshCommand first runs; calling InitData on its own does not fill
    /// it.
    /// </summary>
    public OngoingRideMapVM(IStartingLocationProvider startingLocationProvider,
        ILastLocationProvider lastLocationProvider,
        IRideService rideService)
    {
        _startingLocationProvider = startingLocationProvider;
        _lastLocationProvider = lastLocationProvider;
        _rideService = rideService;

        RefreshCommand = new ApplicationCommand(async () =>
        {
            await InitData();
            // The map's pins follow Pins from the first refresh on: the start and the current position.
            Pins.Clear();
            if (ActualStartingLocation is not null)
                Pins.Add(new MapLocation { Label = StartingLocationDateTime, Location = ActualStartingLocation });
            foreach (var ride in Rides)
                Pins.Add(ride);
        });
    }

    /// <summary>
    /// Reads the starting and last positions and works out the region and line between them.
    /// </summary>
    public Task InitData()
    {
        IsLoading = true;

        // Both providers are read on each call, and either may return null; each null hides its
        // marker through the matching visibility flag.
        var startingLocation = _startingLocationProvider.GetStartingLocation();
        // Whether a tolled ride is in progress is passed on to the last-location lookup.
        var lastLocation = _lastLocationProvider.GetLastKnownLocation(_rideService.TolledRideInProgress);

        IsStartLocationVisible = startingLocation is not null;
        if (startingLocation is not null)
        {
            ActualStartingLocation = new Location(startingLocation.Latitude, startingLocation.Longitude);
            // Time holds Unix epoch milliseconds, shown in local time as day.month.year
            // hours:minutes.
            StartingLocationDateTime = DateTimeOffset.FromUnixTimeMilliseconds(startingLocation.Time).ToLocalTime().ToString("dd.MM.yyyy HH:mm");
            StartingLocationName = LocalizationResourceManager.Instance["Start"].ToString();
        }

        IsCurrentLocationVisible = lastLocation is not null;
        // Rides is rebuilt on each call and holds at most one entry, the last known position.
        Rides = new List<MapLocation>();
        if (lastLocation is not null)
        {
            CurrentLocationDateTime = lastLocation.Timestamp.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
            Rides.Add(new MapLocation
            {
                Label = CurrentLocationDateTime,
                Location = new Location(lastLocation.Latitude, lastLocation.Longitude)
            });
        }

        // The current point comes first and the start last; with both present, the line is a
        // single segment between them.
        var positions = Rides.Select(x => x.Location).ToList();
        if (ActualStartingLocation is not null)
            positions.Add(ActualStartingLocation);

        // A new line replaces the old one on each call, so points never build up across refreshes.
        MapLine = new Polyline { StrokeWidth = 4 };
        foreach (var position in positions)
            MapLine.Geopath.Add(position);

        // With no positions, the line stays empty and MapRegion keeps its previous value.
        if (positions.Count > 0)
        {
            var minLatitude = positions.Min(x => x.Latitude);
            var maxLatitude = positions.Max(x => x.Latitude);
            var minLongitude = positions.Min(x => x.Longitude);
            var maxLongitude = positions.Max(x => x.Longitude);

            // Both spans add the margin. For example, latitudes 46.00 and 46.05 give a 0.07-degree
            // span centred on 46.025, and a single point gives a 0.02-degree span around itself.
            ActualMapCenter = maxLatitude - minLatitude + RegionMarginDegrees;
            MapRegion = new MapSpan(new Location((minLatitude + maxLatitude) / 2, (minLongitude + maxLongitude) / 2),
                ActualMapCenter, maxLongitude - minLongitude + RegionMarginDegrees);
        }

        // The work runs synchronously; the completed task only lets RefreshCommand await the call.
        IsLoading = false;
        return Task.CompletedTask;
    }
}
