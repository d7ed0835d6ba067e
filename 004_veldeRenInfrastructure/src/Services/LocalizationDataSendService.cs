/*
 * Sends one package of stored ride-data records to an event store as a single serialized event
 * stream. The package is fetched through the mediator, and each payload is turned into a typed
 * event according to its service type. For the tolled-or-light target, the remote settings can
 * make the whole package be dropped unsent when none of its events is recent enough. On an
 * Unauthorized reply the endpoint is fetched again from the backend and the send is retried once.
 * Success deletes the sent records; a failure stores the time of the first unresolved failure in
 * the settings.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.RideData.Commands.Remove;
using veldeRen.Application.Features.RideData.Queries.GetRideDataPackage;
using veldeRen.Application.Helpers;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Exceptions;
using veldeRen.Domain.Models.Events.LocationCollect;
using veldeRen.Domain.Models.Events.LocationCollect.Base;
using veldeRen.Domain.Models.Events.LocationCollect.Types;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;
using MediatR;
using System.Globalization;

namespace veldeRen.Infrastructure.Services
{
    public class LocalizationDataSendService : ILocalizationDataSendService
    {
        private IEventStoreService _eventStoreService;
        private IMediator _mediator;
        private ISerializationProvider _serializationProvider;
        private ILoggingService _loggingService;
        private ISettings _settings;
        private IDateTimeService _dateTimeService;
        private IBackendService _backendService;
        private IRemoteSettingsService _remoteSettingsService;

        public LocalizationDataSendService(IEventStoreService eventStoreService,
            IMediator mediator,
            ISerializationProvider serializationProvider,
            ILoggingService loggingService,
            ISettings settings,
            IDateTimeService dateTimeService,
            IBackendService backendService,
            IRemoteSettingsService remoteSettingsService)
        {
            _eventStoreService = eventStoreService;
            _mediator = mediator;
            _serializationProvider = serializationProvider;
            _loggingService = loggingService;
            _settings = settings;
            _dateTimeService = dateTimeService;
            _backendService = backendService;
            _remoteSettingsService = remoteSettingsService;
        }

        /// <summary>
        /// packageSize bounds the query. onLocationDataOutdated is called only when a package is
        /// discarded as outdated, never after a send.
        /// </summary>
        public async Task SendLocalizationDataAsync(TargetSystemType targetSystemType, int packageSize, Func<Task> onLocationDataOutdated = null)
        {
            await _loggingService.LogInformationAsync("Location data send started.");

            var locationData = await _mediator.Send(new GetRideDataPackageQuery(packageSize, targetSystemType));

            if (locationData.Count == 0)
            {
                await _loggingService.LogInformationAsync("No location data to send.");
                return;
            }

            // One timestamp serves both SentDate and the outdated cutoff. It is UTC with
            // milliseconds and a literal Z, and the invariant culture keeps the format the same on
            // every device.
            var currentTime = DateTimeOffset.UtcNow;

            var eventStream = new EventStream
            {
                SentDate = currentTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture),
                Events = locationData.Where(x => x.Payload != null).Select(DeserializePayload).ToList()
            };

            if (_remoteSettingsService.RemoveOutdatedEvents && targetSystemType == TargetSystemType.TargetSystemTolledOrLight)
            {
                // The cutoff is Unix milliseconds times 1000, the unit FixTimeEpoch is compared
                // in. For example, with DaysSinceTolledEventOutdated = 3 it is the current time
                // minus three days, in that unit.
                var startTime = currentTime.AddDays(-_remoteSettingsService.DaysSinceTolledEventOutdated).ToUnixTimeMilliseconds() * 1000;

                // True when at least one event derived from EventTypeBase is newer than the
                // cutoff. When no such event exists, including a package with no EventTypeBase
                // events, the whole package is deleted unsent.
                var outdated = eventStream.Events.OfType<EventTypeBase>().Any(q => q != null && q.FixTimeEpoch > startTime);

                if (!outdated)
                {
                    await RemoveOutdatedEvents(locationData.Select(x => x.Id).ToList(), onLocationDataOutdated);
                    return;
                }
            }

            var serializedEventStream = _serializationProvider.Serialize(eventStream);

            // Starts as Failed so an exception thrown during sending leads into the failure branch
            // below.
            var sendResult = EventStoreSaveStatus.Failed;

            try
            {
                sendResult = await _eventStoreService.SendBatchAsync(serializedEventStream);

                // At most one retry, and only when ReconfigureAsync has stored a new address and
                // header. Exceptions from ReconfigureAsync other than RestClientException land in
                // the catch below.
                if (sendResult == EventStoreSaveStatus.Unauthorized && await ReconfigureAsync())
                {
                    sendResult = await _eventStoreService.SendBatchAsync(serializedEventStream);
                }
            }
            catch (Exception e)
            {
                await _loggingService.LogErrorAsync(e);
            }

            if (sendResult == EventStoreSaveStatus.Success)
            {
                // Clearing the stored failure time marks sending as healthy again.
                _settings.LocationDataSendFailedDateTime = null;
                await _mediator.Send(new RemoveRideDataCommand(locationData.Select(x => x.Id).ToList()));
            }
            else
            {
                SetLocationDataSentFailedIfNull();
            }

            await _loggingService.LogInformationAsync($"{serializedEventStream} sent to event hub with status {sendResult}");
        }

        private EventStreamBase DeserializePayload(RideDataDto rideData)
        {
            // An unknown ServiceType throws ArgumentException inside the Select in
            // SendLocalizationDataAsync. That happens before any send or delete, so the records
            // stay stored.
            EventStreamBase payload = rideData.ServiceType switch
            {
                ServiceType.Default => rideData.WithLocation
                    ? _serializationProvider.Deserialize<Domain.Models.Events.LocationCollect.Types.Location>(rideData.Payload)
                    : _serializationProvider.Deserialize<LocationWithoutLocation>(rideData.Payload),
                ServiceType.ActivateVehicle => _serializationProvider.Deserialize<ActivateVehicle>(rideData.Payload),
                ServiceType.StartSent => _serializationProvider.Deserialize<StartSent>(rideData.Payload),
                ServiceType.StopSent => _serializationProvider.Deserialize<StopSent>(rideData.Payload),
                ServiceType.CancelSent => _serializationProvider.Deserialize<CancelSent>(rideData.Payload),
                ServiceType.ChangeDevice => _serializationProvider.Deserialize<ChangeTrackingDevice>(rideData.Payload),
                ServiceType.ApplicationResume => _serializationProvider.Deserialize<ApplicationResume>(rideData.Payload),
                ServiceType.GpsLow => _serializationProvider.Deserialize<GpsLow>(rideData.Payload),
                ServiceType.FakeGpsDetected => _serializationProvider.Deserialize<FakeGpsDetected>(rideData.Payload),
                ServiceType.WeightCategoryIncreaseOn => _serializationProvider.Deserialize<WeightCategoryIncreaseOn>(rideData.Payload),
                ServiceType.WeightCategoryIncreaseOff => _serializationProvider.Deserialize<WeightCategoryIncreaseOff>(rideData.Payload),
                _ => throw new ArgumentException("Invalid ServiceType.")
            };
            // Type is taken from the record rather than from the payload, so the event's type
            // always matches the stored service type.
            payload.Type = rideData.ServiceType;
            return payload;
        }

        private async Task<bool> ReconfigureAsync()
        {
            try
            {
                var status = await _backendService.GetStatusAsync(false, CancellationToken.None);

                // Both Address and AuthorizationHeader must be non-null. They are saved in
                // settings and then applied to the event store, with the address split into a base
                // URL and a path.
                if (status.EventStream is { Address: not null, AuthorizationHeader: not null })
                {
                    _settings.EventHubAddress = status.EventStream.Address;
                    _settings.EventHubAuthorizationHeader = status.EventStream.AuthorizationHeader;

                    _eventStoreService.Configure(UrlHelper.GetBaseUrl(status.EventStream.Address), status.EventStream.AuthorizationHeader, UrlHelper.GetPathFromUrl(status.EventStream.Address));

                    return true;
                }

                return false;
            }
            catch (RestClientException)
            {
                // A backend REST failure counts as failed reconfiguration, so the caller keeps the
                // Unauthorized result.
                return false;
            }
        }

        private void SetLocationDataSentFailedIfNull()
        {
            // ??= keeps the earliest failure time across repeated failures, and the time is only
            // reset by a successful send.
            _settings.LocationDataSendFailedDateTime ??= _dateTimeService.Now;
        }

        private async Task RemoveOutdatedEvents(IList<long> ids, Func<Task> onLocationDataOutdated)
        {
            // Records are deleted before the callback runs, so the callback sees them already
            // removed.
            await _mediator.Send(new RemoveRideDataCommand(ids));

            if (onLocationDataOutdated != null)
                await onLocationDataOutdated();
        }
    }
}
