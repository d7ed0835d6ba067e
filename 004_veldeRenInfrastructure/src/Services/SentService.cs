/*
 * Sets the activation status of SENT items in the stored ride configuration and records start,
 * stop and cancel events for them. It also filters incoming GPS probes into location events. Each
 * status change reads the configuration, changes the matching items and writes the whole
 * configuration back before the event is created. Probe filtering runs only when the current
 * transit uses the SENT algorithm; otherwise every probe is stored. The filter keeps its state in
 * instance fields across calls: the last stored and last analyzed probes, the last bearing, the
 * time, distance and bearing sums since the last stored probe, and a standing flag.
 */
using System.Diagnostics.CodeAnalysis;

using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Infrastructure.Services;

public class SentService : ISentService
{
    //FC_C_CCC_014
    private const double MinimumSpeedForMovementInMperS = 2.8001;

    //FC_C_CCC_016
    private const int MaxWaitingTimeBetweenEventsInMinutes = 5;

    //FC_C_CCC_017
    private const int MinimumDistanceForEventInMeters = 1000;

    //FC_C_CCC_018
    private const int MinimumTimeForEventsInSeconds = 60;

    //FC_C_CCC_020
    private const int MinimumBearingChangeInDegrees = 40;

    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly IRideEventsService _rideEventsService;
    private readonly IStatusProvider _statusProvider;
    private readonly IDateTimeService _dateTimeService;
    private readonly IGpsProvider _gpsProvider;
    private readonly ILocationHelper _locationHelper;

    //FC_C_CCC_012
    private VeldeRenLocation _lastAnalyzedLocation;
    /// <summary>
    /// This is the probe most recently turned into a location event. While it is null, the next
    /// SENT-algorithm probe is stored without any analysis.
    /// </summary>
    private VeldeRenLocation _lastUsedLocation;

    /// <summary>
    /// This is the bearing of the previous analyzed step, compared with each new step's bearing. It
    /// stays 0 when the first probe has no bearing.
    /// </summary>
    private double _lastBearing;

    //FC_C_CCC_016
    private long _timeDiff;

    //FC_C_CCC_017
    private double _distanceDiff;

    //FC_C_CCC_020
    private double _bearingDiff;

    //FC_C_CCC_014
    private bool _isStanding;

    public SentService(IRideConfigurationService rideConfigurationService, IRideEventsService rideEventsService, IDateTimeService dateTimeService,
                       IGpsProvider gpsProvider, IStatusProvider statusProvider, ILocationHelper locationHelper)
    {
        _rideConfigurationService = rideConfigurationService;
        _rideEventsService = rideEventsService;
        _dateTimeService = dateTimeService;
        _gpsProvider = gpsProvider;
        _statusProvider = statusProvider;
        _locationHelper = locationHelper;
    }

    /// <summary>
    /// Only sent lists whose Name equals plateNumber get the Active status. Each item then gets its
    /// own start event with a freshly requested GPS location. A null list does nothing, and an
    /// empty list creates no events.
    /// </summary>
    public async Task ActivateSentAsync(IList<SentItem> sentItems, string plateNumber)
    {
        if (sentItems != null)
        {
            foreach (var sentItem in sentItems)
            {
                SetSelectedSentItemsToActivationStatus(sentItem, plateNumber, SentStatus.Active);
                await _rideEventsService.CreateStartSentEventAsync(_dateTimeService.NowOffset, sentItem.SentNumber, await _gpsProvider.RequestCurrentLocationAsync());
            }
        }
    }

    /// <summary>
    /// Unlike activation, NonActive is applied to matching items in every sent list regardless of
    /// name. A stop event with the current location follows.
    /// </summary>
    public async Task DeactivateSentAsync(SentItem sentItem)
    {
        if (sentItem != null)
        {
            SetSelectedSentItemsToActivationStatus(sentItem, SentStatus.NonActive);
            await _rideEventsService.CreateStopSentEventAsync(_dateTimeService.NowOffset, sentItem.SentNumber, await _gpsProvider.RequestCurrentLocationAsync());
        }
    }

    /// <summary>
    /// This makes the same status change as deactivation. The cancel event carries no location, so
    /// no GPS request is made.
    /// </summary>
    public async Task CancelSentAsync(SentItem sentItem)
    {
        if (sentItem != null)
        {
            SetSelectedSentItemsToActivationStatus(sentItem, SentStatus.NonActive);
            await _rideEventsService.CreateCancelSentEventAsync(_dateTimeService.NowOffset, sentItem.SentNumber);
        }
    }

    /// <summary>
    /// A null status, or a status without Transit, falls to the else branch, so every probe becomes
    /// an event.
    /// </summary>
    public async Task TryStoreLocationAsync([NotNull] VeldeRenLocation location)
    {
        var status = _statusProvider.GetStatus();
        if (status?.Transit is not null && status.Transit.IsSentAlgorithmUsed)
        {
            // probes are stored on the basis of the SENT algorithm
            await TryStoreLocationWithSentAlgorithmAsync(location);
        }
        else
        {
            // each probe is stored in database as new event
            await _rideEventsService.CreateLocationEventAsync(location, TargetSystemType.TargetSystemSent);
        }
    }

    /// <summary>
    /// The first probe is stored outright. Both tracked locations are set together there, so every
    /// later probe goes through the analysis.
    /// </summary>
    private async Task TryStoreLocationWithSentAlgorithmAsync([NotNull] VeldeRenLocation location)
    {
        if (_lastUsedLocation is null)
        {
            await HandleLastUsedLocationNotExistsAsync(location);
            return;
        }

        if (_lastAnalyzedLocation is not null)
        {
            await HandleLastAnalyzedLocationExistsAsync(location);
        }
    }

    private async Task HandleLastUsedLocationNotExistsAsync(VeldeRenLocation location)
    {
        // FC_C_CCC_019
        // first recorded location
        _lastUsedLocation = location;

        // FC_C_CCC_013
        _lastAnalyzedLocation = location;

        // init initial location
        if (location.Bearing.HasValue)
        {
            // If the first probe has no bearing, _lastBearing keeps its previous value, which is 0
            // on a fresh instance. The first bearing difference is then measured from that value.
            _lastBearing = location.Bearing.Value;
        }

        await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
    }

    /// <summary>
    /// Adds this step's time, distance and bearing change to the running sums, then classifies the
    /// step by its speed. Example: 50 m in 10,000 ms gives 5 m/s, which is at least 2.8001, so the
    /// step counts as moving. Example: 20 m in 10,000 ms gives 2 m/s, so the step counts as
    /// standing.
    /// </summary>
    private async Task HandleLastAnalyzedLocationExistsAsync(VeldeRenLocation location)
    {
        var probeTimeDiffInMs = (long)(location.Timestamp - _lastAnalyzedLocation.Timestamp).TotalMilliseconds;
        _timeDiff += probeTimeDiffInMs;

        // When either probe has no altitude, both sides use the same altitude so height adds nothing.
        var probeLocationDiff = _locationHelper.GetDistanceBetween(_lastAnalyzedLocation.Latitude, location.Latitude, _lastAnalyzedLocation.Longitude, location.Longitude, _lastAnalyzedLocation.Altitude ?? location.Altitude ?? 0, location.Altitude ?? _lastAnalyzedLocation.Altitude ?? 0);
        _distanceDiff += probeLocationDiff;

        var probeBearing = _locationHelper.GetBearingBetweenPoints(location, _lastAnalyzedLocation);
        _bearingDiff += _locationHelper.GetBearingDifferenceAbs(_lastBearing, probeBearing);
        _lastBearing = probeBearing;

        // If both probes share a timestamp, the divisor is 0. A positive distance then gives
        // infinity, and zero distance gives NaN, which fails the less-than check; both count as
        // moving. An earlier timestamp makes the speed negative, so the step counts as standing.
        var calculatedSpeed = probeLocationDiff / (probeTimeDiffInMs / 1_000.0);

        // The analyzed location advances on every probe, while _lastUsedLocation moves only when
        // an event is created. Because of this, the sums span all steps since the last stored
        // probe.
        _lastAnalyzedLocation = location;

        if (calculatedSpeed < MinimumSpeedForMovementInMperS)
        {
            // standing
            await HandleStandingAsync(location);
        }
        else
        {
            // moving
            await HandleMovingAsync(location);
        }
    }

    /// <summary>
    /// The first standing step only sets the flag. A later standing step stores the probe once the
    /// time summed since the last stored probe reaches 300,000 ms (5 minutes), which also resets
    /// all sums.
    /// </summary>
    private async Task HandleStandingAsync(VeldeRenLocation location)
    {
        // FC_C_CCC_015
        if (_isStanding && _timeDiff >= MaxWaitingTimeBetweenEventsInMinutes * 60 * 1_000)
        {
            SetLastUsedLocationAndClearDifferences(location);
            await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
        }

        _isStanding = true;
    }

    /// <summary>
    /// The first moving step after standing is stored at once. Otherwise a probe is stored when any
    /// one of three rules holds: the time sum reaches 300,000 ms; more than 60,000 ms and at least
    /// 1,000 m have accumulated; or the summed bearing change reaches 40 degrees in either sign.
    /// Example: 70 s and 1,200 m stores the probe. Example: 50 s and 1,500 m does not, unless the
    /// bearing rule holds.
    /// </summary>
    private async Task HandleMovingAsync(VeldeRenLocation location)
    {
        // FC_C_CCC_014
        if (_isStanding)
        {
            _isStanding = false;
            SetLastUsedLocationAndClearDifferences(location);
            await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
        }
        else
        {
            // FC_C_CCC_016
            if (_timeDiff >= MaxWaitingTimeBetweenEventsInMinutes * 60 * 1_000)
            {
                SetLastUsedLocationAndClearDifferences(location);
                await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
            }

            // FC_C_CCC_018_1
            else if (_timeDiff > MinimumTimeForEventsInSeconds * 1_000 && _distanceDiff >= MinimumDistanceForEventInMeters)
            {
                SetLastUsedLocationAndClearDifferences(location);
                await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
            }

            // FC_C_CCC_020
            else if (_bearingDiff >= MinimumBearingChangeInDegrees || _bearingDiff <= -MinimumBearingChangeInDegrees)
            {
                SetLastUsedLocationAndClearDifferences(location);
                await _rideEventsService.CreateLocationEventAsync(_lastUsedLocation, TargetSystemType.TargetSystemSent);
            }
        }
    }

    /// <summary>
    /// This must run before each CreateLocationEventAsync call, because the event is built from
    /// _lastUsedLocation.
    /// </summary>
    private void SetLastUsedLocationAndClearDifferences(VeldeRenLocation location)
    {
        _lastUsedLocation = location;
        _distanceDiff = 0;
        _timeDiff = 0;
        _bearingDiff = 0;
    }

    /// <summary>
    /// Changes the matching item objects inside the returned configuration and passes that same
    /// object to SetRideConfiguration. When no configuration exists, both steps are skipped.
    /// </summary>
    private void SetSelectedSentItemsToActivationStatus(SentItem sentItem, SentStatus sentStatus)
    {
        var rideConfiguration = _rideConfigurationService.GetRideConfiguration();
        if (rideConfiguration is null)
        {
            return;
        }

        foreach (var sent in rideConfiguration.SENTConfig.SentList)
        {
            var item = sent.Items.FirstOrDefault(x => x.SentNumber == sentItem.SentNumber);
            if (item is not null)
            {
                item.SentStatus = (int)sentStatus;
            }
        }

        _rideConfigurationService.SetRideConfiguration(rideConfiguration);
    }

    /// <summary>
    /// Works like the other overload but only within sent lists whose Name equals plateNumber. A
    /// plate with no matching list changes nothing, yet the configuration is still written back.
    /// </summary>
    private void SetSelectedSentItemsToActivationStatus(SentItem sentItem, string plateNumber, SentStatus sentStatus)
    {
        var rideConfiguration = _rideConfigurationService.GetRideConfiguration();
        if (rideConfiguration is null)
        {
            return;
        }

        var sents = rideConfiguration.SENTConfig.SentList.Where(x => x.Name == plateNumber);
        foreach (var sent in sents)
        {
            var item = sent.Items.FirstOrDefault(x => x.SentNumber == sentItem.SentNumber);
            if (item is not null)
            {
                item.SentStatus = (int)sentStatus;
            }
        }

        _rideConfigurationService.SetRideConfiguration(rideConfiguration);
    }
}
