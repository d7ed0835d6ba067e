/*
 * Declares combining a location with an event type, a target system, a data id, a timestamp, and
 * optional vehicle and billing account ids into an EventStreamBase.
 */
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Events.LocationCollect.Base;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IEventStreamLocationMergeService
{
    /// <summary>
    /// timestamp is a long rather than a DateTimeOffset. vehicleId and billingAccountId are
    /// nullable.
    /// </summary>
    EventStreamBase Merge(
        VeldeRenLocation location,
        EventType eventType,
        RideTargetSystems rideTargetSystem,
        long dataId,
        long timestamp,
        long? vehicleId,
        long? billingAccountId);
}
