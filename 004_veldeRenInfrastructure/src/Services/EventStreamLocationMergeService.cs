/*
 * Turns a location fix and its ride context into an event stream record stamped with this device's
 * id. A missing location yields a record without coordinates. Otherwise coordinates, speed,
 * heading, altitude and accuracy are copied into a full location record.
 */
using System.Globalization;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Events.LocationCollect.Base;
using veldeRen.Domain.Models.Events.LocationCollect.Types;
using veldeRen.Domain.Models.Location;

namespace veldeRen.Infrastructure.Services;

public class EventStreamLocationMergeService : IEventStreamLocationMergeService
{
    private readonly IDeviceIdService _deviceIdService;

    public EventStreamLocationMergeService(
        IDeviceIdService deviceIdService)
    {
        _deviceIdService = deviceIdService;
    }

    public EventStreamBase Merge(
        VeldeRenLocation location,
        EventType eventType,
        RideTargetSystems rideTargetSystem,
        long dataId,
        long timestamp,
        long? vehicleId,
        long? billingAccountId)
    {
        // This is fetched before the null check, so even a record without a location triggers the
        // device id lookup, which may store a new id on first use.
        var serialNumber = _deviceIdService.GetDeviceId();

        if (location == null)
        {
            // The target system is sent as its integer enum value, the data id as
            // invariant-culture digits and the event type as its enum name.
            return new LocationWithoutLocation
            {
                TargetSystem = (int) rideTargetSystem,
                DataId = dataId.ToString(CultureInfo.InvariantCulture),
                SerialNumber = serialNumber,
                FixTimeEpoch = timestamp,
                EventType = eventType.ToString(),
                VehicleId = vehicleId,
                BillingAccountId = billingAccountId
            };
        }

        // A null altitude, speed, accuracy or heading becomes 0. Altitude and accuracy are rounded
        // to two decimals, so 123.4567 becomes 123.46.
        return new Location
        {
            TargetSystem = (int) rideTargetSystem,
            DataId = dataId.ToString(CultureInfo.InvariantCulture),
            SerialNumber = serialNumber,
            Latitude = location.Latitude,
            Longitude = location.Longitude,
            Altitude = location.Altitude == null ? 0 : Math.Round((double) location.Altitude, 2),
            FixTimeEpoch = timestamp,
            GpsSpeed = location.Speed ?? 0,
            Accuracy = location.Accuracy == null ? 0 : Math.Round((double) location.Accuracy, 2),
            GpsHeading = location.Bearing ?? 0,
            EventType = eventType.ToString(),
            VehicleId = vehicleId,
            BillingAccountId = billingAccountId
        };
    }
}
