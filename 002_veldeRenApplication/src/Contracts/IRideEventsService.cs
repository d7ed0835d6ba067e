/*
 * Declares creation of ride events: journey start and end, and SENT start, cancel and stop. It
 * also covers location samples per target system, app resume, low GPS, fake GPS, and weight
 * category increase on and off.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts;

public interface IRideEventsService
{
    Task CreateStartJourneyEventAsync(VeldeRenLocation location);

    Task CreateEndJourneyEventAsync(VeldeRenLocation location);

    /// <summary>
    /// SENT events take an explicit event time and a SENT number. Of the three SENT events, only
    /// the cancel event takes no location.
    /// </summary>
    Task CreateStartSentEventAsync(DateTimeOffset eventTime, string sentNumber, VeldeRenLocation location);

    Task CreateCancelSentEventAsync(DateTimeOffset eventTime, string sentNumber);

    Task CreateStopSentEventAsync(DateTimeOffset eventTime, string sentNumber, VeldeRenLocation location);

    /// <summary>
    /// Location events take no separate time argument and are tagged with a TargetSystemType.
    /// </summary>
    Task CreateLocationEventAsync(VeldeRenLocation location, TargetSystemType targetSystemType);
    
    /// <summary>
    /// Takes both times, the foreground time first and the background time second.
    /// </summary>
    Task CreateApplicationResumeEventAsync(DateTimeOffset goToForegroundTime, DateTimeOffset goToBackgroundTime);
    
    Task CreateGpsLowEventAsync(DateTimeOffset eventTime);

    Task CreateFakeGpsDetectedEventAsync(DateTimeOffset eventTime);

    /// <summary>
    /// vehicleId is a long here, while IBackendCommunicationHelper.ActivateVehicleAsync takes an
    /// int.
    /// </summary>
    Task CreateWeightCategoryIncreaseOnEventAsync(DateTimeOffset eventTime, long vehicleId, string licensePlateNumber);

    Task CreateWeightCategoryIncreaseOffEventAsync(DateTimeOffset eventTime, long vehicleId, string licensePlateNumber);
}
