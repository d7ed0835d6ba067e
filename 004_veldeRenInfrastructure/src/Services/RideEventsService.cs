/*
 * Turns ride lifecycle and status notifications into serialized ride-data records and, for most of
 * them, matching ride-history entries. Journey and location events are built through the location
 * merge service. Sent, resume, GPS and weight events are built directly as typed event objects.
 * Each is serialized and sent as an AddRideDataCommand through MediatR, routed to the sent or
 * tolled target by its arguments or by the ride configuration. Event timestamps are microseconds
 * since the Unix epoch, while history timestamps are milliseconds. The starting-location provider
 * is filled by start and location events and cleared by end-journey and stop-sent events, so its
 * content depends on the order in which these methods are called.
 */
using AutoMapper;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.RideData.Commands.Add;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Extensions;
using veldeRen.Domain.Models.Events.LocationCollect;
using veldeRen.Domain.Models.Events.LocationCollect.Base;
using veldeRen.Domain.Models.Events.LocationCollect.Types;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;
using veldeRen.Domain.Models.Location;
using MediatR;
using System;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services
{
    /// <summary>
    /// Holds no mutable state of its own; every call reads ride mode, configuration and clock
    /// values fresh from the injected services.
    /// </summary>
    public class RideEventsService : IRideEventsService
    {
        /// <summary>
        /// Carries each AddRideDataCommand; a public method sends at most one command per call.
        /// </summary>
        private readonly IMediator mediator;
        private readonly ISerializationProvider serializationProvider;
        private readonly IEventStreamLocationMergeService eventStreamLocationMergeService;
        private readonly IRideConfigurationService rideConfigurationService;
        private readonly ITolledLocationValidator tolledLocationValidator;
        private readonly ISentLocationValidator sentLocationValidator;
        /// <summary>
        /// Holds the ride's starting position; start, start-sent and location events write to it,
        /// and end-journey and stop-sent events clear it.
        /// </summary>
        private readonly IStartingLocationProvider startingLocationProvider;
        /// <summary>
        /// Supplies running data ids from two sequences, one for tolled events and one for sent
        /// events, and each merged event requests a new id.
        /// </summary>
        private readonly IEventDataIdService eventDataIdService;
        /// <summary>
        /// Receives each accepted location event together with a flag telling whether it belongs to
        /// the tolled-or-light stream.
        /// </summary>
        private readonly ILastLocationProvider lastLocationProvider;
        private readonly IRideHistoryEventsService rideHistoryEventsService;
        /// <summary>
        /// Clock source: UtcNowOffset is the fallback for events without their own time, Now feeds
        /// history timestamps, and UnixEpoch is the base both are measured from.
        /// </summary>
        private readonly IDateTimeService dateTimeService;

        /// <summary>
        /// Stores each dependency as given, without null checks, so a missing service fails only
        /// when a method first uses it.
        /// </summary>
        public RideEventsService(
            IMediator mediator,
            ISerializationProvider serializationProvider,
            IEventStreamLocationMergeService eventStreamLocationMergeService,
            IRideConfigurationService rideConfigurationService,
            ITolledLocationValidator tolledLocationValidator,
            ISentLocationValidator sentLocationValidator,
            IStartingLocationProvider startingLocationProvider,
            IEventDataIdService eventDataIdService,
            ILastLocationProvider lastLocationProvider,
            IRideHistoryEventsService rideHistoryEventsService,
            IDateTimeService dateTimeService)
        {
            this.mediator = mediator;
            this.serializationProvider = serializationProvider;
            this.eventStreamLocationMergeService = eventStreamLocationMergeService;
            this.rideConfigurationService = rideConfigurationService;
            this.tolledLocationValidator = tolledLocationValidator;
            this.sentLocationValidator = sentLocationValidator;
            this.startingLocationProvider = startingLocationProvider;
            this.eventDataIdService = eventDataIdService;
            this.lastLocationProvider = lastLocationProvider;
            this.rideHistoryEventsService = rideHistoryEventsService;
            this.dateTimeService = dateTimeService;
        }

        /// <summary>
        /// Records the start of a journey on the tolled side. A null location is passed on to the
        /// merge service, and the event time falls back to the current UTC time. In light mode the
        /// event targets both systems, otherwise only tolled. Vehicle and billing account stay null
        /// here; they are filled only on the end event.
        /// </summary>
        public async Task CreateStartJourneyEventAsync(VeldeRenLocation location)
        {
            var eventFixTimeEpoch = GetCurrentTimeForEvents(location?.Timestamp);
            var eventStream = eventStreamLocationMergeService.Merge(
                location: location, 
                eventType: EventType.StartJourney,
                rideTargetSystem: rideConfigurationService.LightMode ? RideTargetSystems.Both : RideTargetSystems.Tolled,
                dataId: await eventDataIdService.GetNextTolledDataIdAsync(), 
                timestamp: eventFixTimeEpoch,
                vehicleId: null,
                billingAccountId: null);
            var payload = serializationProvider.Serialize(eventStream);

            // withLocation follows the runtime type the merge service returned, not whether a
            // location was passed in, so only a Location result marks the record as carrying
            // coordinates.
            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.Start, 
                serviceType: ServiceType.Default,
                payload: payload,
                withLocation: eventStream is Location,
                targetSystemType: TargetSystemType.TargetSystemTolledOrLight));

            // History is written after the ride-data command, so if Send throws, neither a history
            // entry nor a starting location is recorded for this start.
            await rideHistoryEventsService.CreateStartJourneyAsync(timestamp: GetCurrentTimeForHistoryEvents());

            // A start without a location leaves the starting-location provider untouched.
            if (location is not null)
            {
                startingLocationProvider.SetStartingLocationIfEmpty(location.Latitude, location.Longitude, location.Timestamp);
            }
        }

        /// <summary>
        /// Mirrors the start event but attaches vehicle and billing account ids from the current
        /// ride configuration. Either is null when the configuration, vehicle or billing account is
        /// missing.
        /// </summary>
        public async Task CreateEndJourneyEventAsync(VeldeRenLocation location)
        {
            var eventFixTimeEpoch = GetCurrentTimeForEvents(location?.Timestamp);
            var eventStream = eventStreamLocationMergeService.Merge(
                location: location,
                eventType: EventType.EndJourney, 
                rideTargetSystem: rideConfigurationService.LightMode ? RideTargetSystems.Both : RideTargetSystems.Tolled,
                dataId: await eventDataIdService.GetNextTolledDataIdAsync(), 
                timestamp: eventFixTimeEpoch,
                vehicleId: GetVehicleId(),
                billingAccountId: GetBillingAccountId());
            var payload = serializationProvider.Serialize(eventStream);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.End,
                serviceType: ServiceType.Default,
                payload: payload,
                withLocation: eventStream is Location,
                targetSystemType: TargetSystemType.TargetSystemTolledOrLight));

            await rideHistoryEventsService.CreateEndJourneyAsync(timestamp: GetCurrentTimeForHistoryEvents());

            // Cleared after the end is recorded, so the next journey's first located event can set
            // a new starting position.
            startingLocationProvider.ClearStartingLocation();
        }

        /// <summary>
        /// Records the start of a sent ride. A supplied location that fails the sent validator
        /// drops the whole event silently, with no ride data, history or starting-location change.
        /// A null location is accepted and written as latitude and longitude 0 with withLocation
        /// false.
        /// </summary>
        public async Task CreateStartSentEventAsync(DateTimeOffset eventTime, string sentNumber, VeldeRenLocation location)
        {
            if (location is not null && !sentLocationValidator.IsValid(location))
            {
                return;
            }

            // Sent timestamps come from the caller's event time, cut to whole milliseconds and
            // then scaled: 1234.7 ms after the epoch becomes 1234 ms and then 1234000
            // microseconds.
            var timestamp = GetSentTimestampMicroseconds(eventTime);
            var startSent = new StartSent
            {
                Latitude = location?.Latitude ?? 0,
                Longitude = location?.Longitude ?? 0,
                FixTimeEpoch = timestamp,
                SentNumber = sentNumber
            };
            var payload = serializationProvider.Serialize(startSent);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.Location,
                serviceType: ServiceType.StartSent,
                payload: payload,
                withLocation: location is not null,
                targetSystemType: TargetSystemType.TargetSystemSent));

            var rideHistoryTimestamp = GetCurrentTimeForHistoryEvents();
            // A null or empty sent number uses the history overload without a number, so no empty
            // value is passed on as a number.
            if (string.IsNullOrEmpty(sentNumber))
            {
                await rideHistoryEventsService.CreateStartSentAsync(timestamp: rideHistoryTimestamp);
            }
            else
            {
                await rideHistoryEventsService.CreateStartSentAsync(timestamp: rideHistoryTimestamp, sentNumber: sentNumber);
            }

            if (location is not null)
            {
                startingLocationProvider.SetStartingLocationIfEmpty(location.Latitude, location.Longitude, location.Timestamp);
            }
        }

        /// <summary>
        /// Cancels a sent ride with no location, no validation and no starting-location change. The
        /// sent number goes to history even when it is null or empty.
        /// </summary>
        public async Task CreateCancelSentEventAsync(DateTimeOffset eventTime, string sentNumber)
        {
            var timestamp = GetSentTimestampMicroseconds(eventTime);
            var cancelSent = new CancelSent
            {
                FixTimeEpoch = timestamp,
                SentNumber = sentNumber
            };
            var payload = serializationProvider.Serialize(cancelSent);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.Location,
                serviceType: ServiceType.CancelSent,
                payload: payload,
                withLocation: false,
                targetSystemType: TargetSystemType.TargetSystemSent));

            await rideHistoryEventsService.CreateCancelSentAsync(timestamp: GetCurrentTimeForHistoryEvents(), sentNumber: sentNumber);
        }

        /// <summary>
        /// Same validation and zero-coordinate fallback as the start-sent event. Unlike start, it
        /// clears the starting location at the end whether or not a location was given.
        /// </summary>
        public async Task CreateStopSentEventAsync(DateTimeOffset eventTime, string sentNumber, VeldeRenLocation location)
        {
            if (location is not null && !sentLocationValidator.IsValid(location))
            {
                return;
            }

            var timestamp = GetSentTimestampMicroseconds(eventTime);
            var stopSent = new StopSent 
            {
                Latitude = location?.Latitude ?? 0,
                Longitude = location?.Longitude ?? 0,
                FixTimeEpoch = timestamp,
                SentNumber = sentNumber
            };
            var payload = serializationProvider.Serialize(stopSent);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.Location,
                serviceType: ServiceType.StopSent,
                payload: payload,
                withLocation: location is not null,
                targetSystemType: TargetSystemType.TargetSystemSent));

            var rideHistoryTimestamp = GetCurrentTimeForHistoryEvents();
            if (string.IsNullOrEmpty(sentNumber))
            {
                await rideHistoryEventsService.CreateStopSentAsync(timestamp: rideHistoryTimestamp);
            }
            else
            {
                await rideHistoryEventsService.CreateStopSentAsync(timestamp: rideHistoryTimestamp, sentNumber: sentNumber);
            }

            startingLocationProvider.ClearStartingLocation();
        }

        /// <summary>
        /// Records one position fix; a null location does nothing at all, not even a history entry.
        /// </summary>
        public async Task CreateLocationEventAsync(VeldeRenLocation location, TargetSystemType targetSystemType)
        {
            bool tolled = targetSystemType == TargetSystemType.TargetSystemTolledOrLight;

            if (location is not null)
            {
                // The validator is chosen from the configuration's TargetIsSent, while the target
                // system, data id and command below follow the targetSystemType argument, and the
                // two can disagree.
                if (rideConfigurationService.TargetIsSent)
                {
                    if (!sentLocationValidator.IsValid(location))
                    {
                        return;
                    }
                }
                else if (!tolledLocationValidator.IsValid(location))  
                {
                    return;
                }

                // Example: a TargetSystemSent argument gives Sent; any other value gives Both in
                // light mode and Tolled otherwise.
                var rideTargetSystem = targetSystemType switch 
                {
                    TargetSystemType.TargetSystemSent => RideTargetSystems.Sent,
                    _ => rideConfigurationService.LightMode ? RideTargetSystems.Both : RideTargetSystems.Tolled 
                };

                // The timestamp is the location's own time in microseconds, and the data id comes
                // from the sequence matching targetSystemType.
                var eventStream = eventStreamLocationMergeService.Merge(
                    location: location,
                    eventType: EventType.Location,
                    rideTargetSystem: rideTargetSystem,
                    dataId: await GetNextDataIdAsync(targetSystemType),
                    timestamp: GetCurrentTimeForEvents(location.Timestamp),
                    vehicleId: null,
                    billingAccountId: null);

                var payload = serializationProvider.Serialize(eventStream);

                await mediator.Send(new AddRideDataCommand(
                    rideDataType: RideDataType.Location,
                    serviceType: ServiceType.Default,
                    payload: payload,
                    withLocation: eventStream is Location,
                    targetSystemType: targetSystemType));

                // Both providers are updated only after Send returns, so a failed send leaves the
                // starting and last-known locations unchanged.
                startingLocationProvider.SetStartingLocationIfEmpty(location.Latitude, location.Longitude, location.Timestamp);

                lastLocationProvider.ConsumeLastKnownLocation(tolled, location);
            }
        }

        /// <summary>
        /// Reports a return to the foreground. FixTimeEpoch is the foreground time in microseconds,
        /// but ApplicationTerminationTime is the background time in whole milliseconds; for
        /// example, 1000.5 ms after the epoch is stored as 1000. No history entry is written.
        /// </summary>
        public async Task CreateApplicationResumeEventAsync(DateTimeOffset goToForegroundTime, DateTimeOffset goToBackgroundTime)
        {
            var applicationResume = new ApplicationResume
            {
                FixTimeEpoch = GetCurrentTimeForEvents(goToForegroundTime),
                ApplicationTerminationTime = goToBackgroundTime.ToUnixTimeMilliseconds()
            };
            var payload = serializationProvider.Serialize(applicationResume);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.Location,
                serviceType: ServiceType.ApplicationResume,
                payload: payload,
                withLocation: false,
                targetSystemType: GetCurrentTargetSystem()));
        }

        /// <summary>
        /// Reports weak GPS reception at the given time, routed by the configured target. The
        /// history entry that follows takes no timestamp from this method.
        /// </summary>
        public async Task CreateGpsLowEventAsync(DateTimeOffset eventTime)
        {
            var gpsLow = new GpsLow
            {
                FixTimeEpoch = GetCurrentTimeForEvents(eventTime)
            };
            var payload = serializationProvider.Serialize(gpsLow);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.GpsLow,
                serviceType: ServiceType.GpsLow,
                payload: payload,
                withLocation: false,
                targetSystemType: GetCurrentTargetSystem()));

            await rideHistoryEventsService.CreateGpsLowAsync();
        }

        /// <summary>
        /// Same shape as the GPS-low event: ride data routed by the configured target, then a
        /// history entry without a timestamp from here.
        /// </summary>
        public async Task CreateFakeGpsDetectedEventAsync(DateTimeOffset eventTime)
        {
            var fakeGpsDetected = new FakeGpsDetected
            {
                FixTimeEpoch = GetCurrentTimeForEvents(eventTime)
            };
            var payload = serializationProvider.Serialize(fakeGpsDetected);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.FakeGpsDetected,
                serviceType: ServiceType.FakeGpsDetected,
                payload: payload,
                withLocation: false,
                targetSystemType: GetCurrentTargetSystem()));

            await rideHistoryEventsService.CreateFakeGpsDetectedAsync();
        }

        /// <summary>
        /// Reports a raised weight category for the given vehicle and plate; history records it as
        /// trailer weight exceeded.
        /// </summary>
        public async Task CreateWeightCategoryIncreaseOnEventAsync(DateTimeOffset eventTime, long vehicleId, string licensePlateNumber)
        {
            var weightCategoryIncreaseOn = new WeightCategoryIncreaseOn
            {
                FixTimeEpoch = GetCurrentTimeForEvents(eventTime),
                VehicleId = vehicleId,
                LicensePlateNumber = licensePlateNumber
            };

            var payload = serializationProvider.Serialize(weightCategoryIncreaseOn);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.WeightCategoryIncreaseOn,
                serviceType: ServiceType.WeightCategoryIncreaseOn,
                payload: payload,
                withLocation: false,
                targetSystemType: GetCurrentTargetSystem()));

            await rideHistoryEventsService.CreateTrailerWeightExceededAsync();
        }

        /// <summary>
        /// Counterpart of the increase-on event; history records trailer weight no longer exceeded.
        /// </summary>
        public async Task CreateWeightCategoryIncreaseOffEventAsync(DateTimeOffset eventTime, long vehicleId, string licensePlateNumber)
        {
            var weightCategoryIncreaseOff = new WeightCategoryIncreaseOff
            {
                FixTimeEpoch = GetCurrentTimeForEvents(eventTime),
                VehicleId = vehicleId,
                LicensePlateNumber = licensePlateNumber
            };

            var payload = serializationProvider.Serialize(weightCategoryIncreaseOff);

            await mediator.Send(new AddRideDataCommand(
                rideDataType: RideDataType.WeightCategoryIncreaseOff,
                serviceType: ServiceType.WeightCategoryIncreaseOff,
                payload: payload,
                withLocation: false,
                targetSystemType: GetCurrentTargetSystem()));

            await rideHistoryEventsService.CreateTrailerWeightNotExceededAsync();
        }

        /// <summary>
        /// Routing for status events: Sent when the configuration targets sent, otherwise the
        /// combined tolled-or-light target.
        /// </summary>
        private TargetSystemType GetCurrentTargetSystem() => rideConfigurationService.TargetIsSent ? TargetSystemType.TargetSystemSent : TargetSystemType.TargetSystemTolledOrLight;

        /// <summary>
        /// Only TargetSystemSent draws from the sent id sequence; every other value draws a tolled
        /// id.
        /// </summary>
        private async Task<long> GetNextDataIdAsync(TargetSystemType targetSystemType)
            => targetSystemType == TargetSystemType.TargetSystemSent ? await eventDataIdService.GetNextSentDataIdAsync() : await eventDataIdService.GetNextTolledDataIdAsync();

        /// <summary>
        /// Microseconds since the epoch from the given time, or from current UTC when it is null.
        /// TotalMilliseconds keeps fractions, so 1.5 ms becomes 1500; the cast drops anything below
        /// one microsecond.
        /// </summary>
        private long GetCurrentTimeForEvents(DateTimeOffset? locationDate)
            => (long)(((locationDate ?? dateTimeService.UtcNowOffset) - dateTimeService.UnixEpoch).TotalMilliseconds * 1000);

        /// <summary>
        /// Milliseconds since the epoch, measured from dateTimeService.Now rather than UtcNowOffset
        /// and truncated by the cast.
        /// </summary>
        private long GetCurrentTimeForHistoryEvents()
            => (long)(dateTimeService.Now - dateTimeService.UnixEpoch).TotalMilliseconds;

        private long GetSentTimestampMicroseconds(DateTimeOffset eventTime)
            => eventTime.ToUnixTimeMilliseconds() * 1000L;

        /// <summary>
        /// Reads the configuration again on each call and yields null when the configuration or its
        /// vehicle is absent.
        /// </summary>
        private long? GetVehicleId() => rideConfigurationService.GetRideConfiguration()?.Vehicle?.Id;

        private long? GetBillingAccountId() => rideConfigurationService.GetRideConfiguration()?.Vehicle?.BillingAccount?.Id;
    }
}
