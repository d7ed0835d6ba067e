/*
 * Tracks three ride health indicators (battery level, location collection and location data
 * sending) as small state machines, and raises popups, notifications and ride history or ride
 * events when a state crosses a threshold. Battery changes arrive as provider events once
 * StartMonitoringRide has started listening. The two location checks read the current time on each
 * call and compare it with timestamps held in settings. Every state change goes through SetField,
 * which raises PropertyChanged and pushes a snapshot of all three states to the floating window.
 * Reset restarts the clocks so that elapsed times are measured from that moment.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.EventArgs;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace veldeRen.Infrastructure.Services;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class RideMonitorService : IRideMonitorService, INotifyPropertyChanged
{
    private readonly ISettings _settings;
    private readonly IRidePopupsService _ridePopupsService;
    private readonly IBatteryProvider _batteryProvider;
    private readonly IRideHistoryEventsService _rideHistoryEventsService;
    private readonly IFloatingWindowNotificationService _floatingWindowNotificationService;
    private readonly IDateTimeService _dateTimeService;
    private readonly IRideNotificationsService _rideNotificationsService;
    private readonly IConnectionWithBackendState _connectionWithBackendState;
    private readonly IRideEventsService _rideEventsService;
    /// <summary>
    /// Thresholds in seconds: location collection warns after 1 minute and errors after 15; data
    /// sending warns after 5 minutes and errors after 15.
    /// </summary>
    private const int NoLocationDataWarningSeconds = 60;
    private const int NoLocationDataErrorSeconds = 900;
    private const int LocationDataSendWarningSeconds = 300;
    private const int LocationDataSendErrorSeconds = 900;
    /// <summary>
    /// Set when monitoring starts or is reset, and used only for the minutes shown in the warning
    /// raised before any location has been received.
    /// </summary>
    private DateTime _monitoringDateTime;
    /// <summary>
    /// The LastLocationSetDateTime value seen by the previous location check, so that a later check
    /// can tell whether a new location arrived in between.
    /// </summary>
    private DateTime? _lastCheckedLocationSetDateTime;
    public event PropertyChangedEventHandler PropertyChanged;

    public RideMonitorService(ISettings settings,
                              IRidePopupsService ridePopupsService,
                              IBatteryProvider batteryProvider,
                              IRideHistoryEventsService rideHistoryEventsService,
                              IFloatingWindowNotificationService floatingWindowNotificationService,
                              IDateTimeService dateTimeService,
                              IRideNotificationsService rideNotificationsService,
                              IConnectionWithBackendState connectionWithBackendState,
                              IRideEventsService rideEventsService)
    {
        _settings = settings;
        _ridePopupsService = ridePopupsService;
        _batteryProvider = batteryProvider;
        _rideHistoryEventsService = rideHistoryEventsService;
        _floatingWindowNotificationService = floatingWindowNotificationService;
        _dateTimeService = dateTimeService;
        _rideNotificationsService = rideNotificationsService;
        _connectionWithBackendState = connectionWithBackendState;
        _rideEventsService = rideEventsService;

        // Written to the field directly, so no PropertyChanged or floating window update is raised
        // for the initial value.
        _batteryState = GetBatteryStateBasedOnBatteryPercentage(_batteryProvider.GetBatteryPercentage());

        _batteryProvider.BatteryStateChangedEvent += async (_, e) =>
        {
            var batteryState = GetBatteryStateBasedOnBatteryPercentage(e.BatteryPercentage);

            // History must be written before the property is assigned, because
            // CreateBatteryStateChangedHistory compares against the old _batteryState.
            await CreateBatteryStateChangedHistory(batteryState);

            BatteryState = batteryState;
        };
    }

    private LocalizationCollectionState _localizationCollectionState;

    public LocalizationCollectionState LocalizationCollectionState
    {
        get => _localizationCollectionState;
        private set => SetField(ref _localizationCollectionState, value);
    }

    private BatteryState _batteryState;

    public BatteryState BatteryState
    {
        get => _batteryState;
        private set
        {
            if (value == _batteryState)
                return;

            // The popup and notification are shown only on a drop from Low or Medium to Critical
            // while the device is not charging; the history event for the same drop is written
            // regardless of charging.
            if (_batteryState is BatteryState.Low or BatteryState.Medium && value == BatteryState.Critical && !_batteryProvider.IsBatteryCharging())
            {
                _ridePopupsService.ShowLowBatteryLevelWarningAsync(_batteryProvider.GetBatteryPercentage());
                _rideNotificationsService.ShowLowBatteryLevelNotificationAsync();
            }

            SetField(ref _batteryState, value);
        }
    }

    private LocalizationDataSendState _localizationDataSendState;

    public LocalizationDataSendState LocalizationDataSendState
    {
        get => _localizationDataSendState;
        private set => SetField(ref _localizationDataSendState, value);
    }

    public void StartMonitoringRide()
    {
        _monitoringDateTime = _dateTimeService.Now;
        // Cleared so that the first location check of a ride treats any stored location time as
        // changed.
        _lastCheckedLocationSetDateTime = default;
        _batteryProvider.StartListeningChanges();

        // When a backend connection already exists, the send state from earlier monitoring is
        // kept; otherwise it starts as Unknown until a connection is made.
        if (!_connectionWithBackendState.ConnectionWasEstablished)
            LocalizationDataSendState = LocalizationDataSendState.Unknown;
    }

    public void StopMonitoringRide() => _batteryProvider.StopListeningChanges();

    public void Reset()
    {
        var now = _dateTimeService.Now;

        _monitoringDateTime = now;
        _settings.LastLocationSetDateTime = now;
        _settings.LocationDataSendFailedDateTime = null;
        // Matching the checked time to the new location time means the next check sees no change,
        // so a Warning or Error state is not turned back to Ok by this reset.
        _lastCheckedLocationSetDateTime = now;
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    public void UpdateLastRideTimerTickDateTime() => _settings.LastRideTimerTickDateTime = _dateTimeService.Now;

    public async Task CheckMonitoringLocationGetAsync([System.Diagnostics.CodeAnalysis.NotNull] IRideService rideService)
    {
        // When no location has ever been set, elapsed time is taken from the ride timer instead,
        // and the shown minutes are the minutes component of the span since monitoring started.
        if (!_settings.LastLocationSetDateTime.HasValue)
        {
            if (LocalizationCollectionState == LocalizationCollectionState.Ok &&
                rideService.RideTimer.SecondsElapsed >= NoLocationDataWarningSeconds)
            {
                LocalizationCollectionState = LocalizationCollectionState.Warning;
                await _ridePopupsService.ShowCouldNotFetchLocationWarningAsync((_dateTimeService.Now - _monitoringDateTime).Minutes);
                await _rideNotificationsService.ShowCouldNotFetchLocationNotificationAsync();
            }
            else if (LocalizationCollectionState == LocalizationCollectionState.Warning &&
                     rideService.RideTimer.SecondsElapsed >= NoLocationDataErrorSeconds)
            {
                LocalizationCollectionState = LocalizationCollectionState.Error;
                await _rideEventsService.CreateGpsLowEventAsync(_dateTimeService.UtcNowOffset);
                await _ridePopupsService.ShowCouldNotFetchLocationErrorAsync();
                await _rideNotificationsService.ShowCouldNotFetchLocationNotificationAsync();
            }

            return;
        }

        // GetValueOrDefault is safe here because the null case returned above.
        var lastLocationSetDateTime = _settings.LastLocationSetDateTime.GetValueOrDefault();

        // Example: location set at 10:00:00 and now 10:01:30 gives 90 seconds, which moves Ok to
        // Warning; a new location arriving later moves Warning back to Ok.
        var lastLocationSetDateTimeChanged = lastLocationSetDateTime != _lastCheckedLocationSetDateTime;
        var elapsedTimeSinceLastLocationGet = _dateTimeService.Now - lastLocationSetDateTime;

        switch (LocalizationCollectionState)
        {
            case LocalizationCollectionState.Ok when elapsedTimeSinceLastLocationGet.TotalSeconds >= NoLocationDataWarningSeconds:
                LocalizationCollectionState = LocalizationCollectionState.Warning;
                await _ridePopupsService.ShowCouldNotFetchLocationWarningAsync(elapsedTimeSinceLastLocationGet.Minutes);
                await _rideNotificationsService.ShowCouldNotFetchLocationNotificationAsync();
                break;
            // This case comes before the Warning-to-Error case, so a fresh location wins even when
            // the elapsed time already exceeds the error threshold.
            case LocalizationCollectionState.Warning when lastLocationSetDateTimeChanged:
                LocalizationCollectionState = LocalizationCollectionState.Ok;
                break;
            case LocalizationCollectionState.Warning when elapsedTimeSinceLastLocationGet.TotalSeconds >= NoLocationDataErrorSeconds:
                LocalizationCollectionState = LocalizationCollectionState.Error;
                await _rideEventsService.CreateGpsLowEventAsync(_dateTimeService.UtcNowOffset);
                await _ridePopupsService.ShowCouldNotFetchLocationErrorAsync();
                await _rideNotificationsService.ShowCouldNotFetchLocationNotificationAsync();
                break;
            // An Error state stays until a new location arrives, and recovery is recorded as a GPS
            // good history event.
            case LocalizationCollectionState.Error when lastLocationSetDateTimeChanged:
                LocalizationCollectionState = LocalizationCollectionState.Ok;
                await _rideHistoryEventsService.CreateGpsGoodAsync();
                break;
        }

        // Recorded for every state, including when no case matched, so that only locations set
        // after this call count as changes next time.
        _lastCheckedLocationSetDateTime = lastLocationSetDateTime;
    }

    public async Task CheckMonitoringLocationSendAsync()
    {
        if (_settings.LocationDataSendFailedDateTime.HasValue)
        {
            var locationDataSendFailedDateTime = _settings.LocationDataSendFailedDateTime.Value;
            var elapsedTimeSinceLocationDataSendFailed = _dateTimeService.Now - locationDataSendFailedDateTime;

            await HandleLocationDataSendFailed(elapsedTimeSinceLocationDataSendFailed);
        }
        else
        {
            // With no recorded failure, an Unknown state stays Unknown until a backend connection
            // has been made.
            if (IsLocalizationDataSendStateUnknownAndConnectionWasNotEstablished())
                return;

            if (LocalizationDataSendState != LocalizationDataSendState.Ok)
            {
                // Must run before the state is set to Ok, since it checks whether the current
                // state is Error.
                await CreateInternetGoodEventInCaseStateWasError();
                LocalizationDataSendState = LocalizationDataSendState.Ok;
            }
        }
    }

    private async Task HandleLocationDataSendFailed(TimeSpan elapsedTimeSinceLocationDataSendFailed)
    {
        // From Unknown the state jumps straight to Warning or Error, without popups or history
        // events, and only once a connection has been made; 1000 seconds gives Error and 400 gives
        // Warning.
        if (LocalizationDataSendState == LocalizationDataSendState.Unknown)
        {
            if (_connectionWithBackendState.ConnectionWasEstablished)
            {
                if (elapsedTimeSinceLocationDataSendFailed.TotalSeconds >= LocationDataSendErrorSeconds)
                    LocalizationDataSendState = LocalizationDataSendState.Error;
                else if (elapsedTimeSinceLocationDataSendFailed.TotalSeconds >= LocationDataSendWarningSeconds)
                    LocalizationDataSendState = LocalizationDataSendState.Warning;
            }
        }
        else if (LocalizationDataSendState == LocalizationDataSendState.Ok &&
                 elapsedTimeSinceLocationDataSendFailed.TotalSeconds >= LocationDataSendWarningSeconds)
        {
            LocalizationDataSendState = LocalizationDataSendState.Warning;
            await _ridePopupsService.ShowCouldNotSendEventsWarningAsync(elapsedTimeSinceLocationDataSendFailed.Minutes);
            await _rideNotificationsService.ShowCouldNotSendEventsNotificationAsync();
        }
        else if (LocalizationDataSendState == LocalizationDataSendState.Warning && elapsedTimeSinceLocationDataSendFailed.TotalSeconds >= LocationDataSendErrorSeconds)
        {
            LocalizationDataSendState = LocalizationDataSendState.Error;
            await _rideHistoryEventsService.CreateInternetLowAsync();
            await _ridePopupsService.ShowCouldNotSendEventsErrorAsync();
            await _rideNotificationsService.ShowCouldNotSendEventsNotificationAsync();
        }
    }

    private bool IsLocalizationDataSendStateUnknownAndConnectionWasNotEstablished() => LocalizationDataSendState == LocalizationDataSendState.Unknown && !_connectionWithBackendState.ConnectionWasEstablished;

    private async Task CreateInternetGoodEventInCaseStateWasError()
    {
        if (LocalizationDataSendState == LocalizationDataSendState.Error)
        {
            await _rideHistoryEventsService.CreateInternetGoodAsync();
        }
    }

    private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        // Skipping equal values avoids raising change notifications when nothing changed.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return;

        field = value;
        OnPropertyChanged(propertyName);
        // Built after the field is assigned, so the snapshot already holds the new value together
        // with the current values of the other two states.
        _floatingWindowNotificationService.NotifyFloatingWindow(new RideStatusDto
        {
            BatteryState = BatteryState,
            LocalizationCollectionState = LocalizationCollectionState,
            LocalizationDataSendState = LocalizationDataSendState
        });
    }

    /// <summary>
    /// Below 20 percent is Critical, 20 to 49 is Low, and 50 or more is Medium; for example 35
    /// gives Low.
    /// </summary>
    private static BatteryState GetBatteryStateBasedOnBatteryPercentage(int batteryPercentage) => batteryPercentage switch
    {
        < 20 => BatteryState.Critical,
        < 50 => BatteryState.Low,
        _ => BatteryState.Medium
    };

    private async Task CreateBatteryStateChangedHistory(BatteryState newBatteryState)
    {
        if (_batteryState == newBatteryState)
            return;

        // Only crossings into or out of Critical are recorded; changes between Low and Medium
        // write no history.
        if (_batteryState is BatteryState.Low or BatteryState.Medium && newBatteryState == BatteryState.Critical)
            await _rideHistoryEventsService.CreateBatteryLowAsync();
        else if (_batteryState == BatteryState.Critical && newBatteryState is BatteryState.Low or BatteryState.Medium)
            await _rideHistoryEventsService.CreateBatteryGoodAsync();
    }
}
