using AutoMapper;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using veldeRen.Application.Features.RideHistory.Queries.GetAll;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideHistory;
using MediatR;
using Newtonsoft.Json;

namespace veldeRen.Infrastructure.Services;

public class RideHistoryService(IMediator mediator, IMapper mapper) : IRideHistoryService
{
    /// <summary>
    /// This field holds state shared by the helper methods. Each public call refills it and then
    /// consumes it from the front.
    /// </summary>
    private LinkedList<RideHistoryDto> _rideHistoryEvents = [];

    /// <summary>
    /// Asynchronously retrieves the complete history of rides.
    /// </summary>
    public async Task<IList<RideHistoryModel>> GetAllAsync()
    {
        var ridesHistory = new List<RideHistoryModel>();
        _rideHistoryEvents = new LinkedList<RideHistoryDto>(await mediator.Send(new GetAllQuery()));

        if (_rideHistoryEvents.Count == 0)
            return [];

        while (_rideHistoryEvents.Count > 0)
        {
            // Events are processed from the front of the list. The front event decides how a ride
            // is cut out, and its start event comes later in the list.
            var rideEndEvent = _rideHistoryEvents.First();
            var singleRideHistoryEvents = ExtractSingleRideHistoryEvents(rideEndEvent);

            // An empty group means a stray event was discarded. The loop goes on because the list
            // has still shrunk.
            if (singleRideHistoryEvents.Count == 0)
                continue;

            ridesHistory.Add(CreateSingleRide(singleRideHistoryEvents));
        }

        return ridesHistory;
    }

    /// <summary>
    /// Asynchronously gets details of the last ride from complete ride history.
    /// </summary>
    public async Task<RideHistoryModel> GetLastRideAsync()
    {
        _rideHistoryEvents = new LinkedList<RideHistoryDto>(await mediator.Send(new GetAllQuery()));
        if (_rideHistoryEvents.Count == 0)
            return null;

        RideHistoryModel ride = null;

        // Only the first complete ride from the front is built. Leading stray events are skipped
        // until one ride is found or the list is empty.
        while (ride is null)
        {
            if (_rideHistoryEvents.Count == 0)
                return null;

            var rideEndEvent = _rideHistoryEvents.First();
            var singleRideHistoryEvents = ExtractSingleRideHistoryEvents(rideEndEvent);

            if (singleRideHistoryEvents.Count == 0)
                continue;

            ride = CreateSingleRide(singleRideHistoryEvents);
        }

        return ride;
    }

    #region Private methods

    /// <summary>
    /// Removes one ride's events from the front of _rideHistoryEvents and returns them ordered from
    /// end to start.
    /// </summary>
    private List<RideHistoryDto> ExtractSingleRideHistoryEvents(RideHistoryDto rideEndEvent)
    {
        var singleRideHistoryEvents = new List<RideHistoryDto>();

        switch (rideEndEvent.HistoryItemType)
        {
            case HistoryItemType.EndedByCancel:
                // When the ride is cancelled by the user, we need to find all events of the particular ride
                singleRideHistoryEvents.AddRange(TakeEventsUntilRideStart(HistoryItemType.TransferInStarted));
                // The events must be materialized before they are removed. The iterator reads the
                // same linked list, so removing them first would change what it yields.
                _rideHistoryEvents.RemoveFirstN(singleRideHistoryEvents.Count);

                // NOTE: Rare scenario - when the user clicked nearby, ride has the same timestamp as we register nearby event in history
                var nextEvent = _rideHistoryEvents.FirstOrDefault();
                // A Created event right after a cancelled ride is added to that ride, not treated
                // as a separate ride.
                if (nextEvent?.HistoryItemType == HistoryItemType.Created)
                {
                    singleRideHistoryEvents.Add(nextEvent);
                    _rideHistoryEvents.RemoveFirst();
                }
                break;
            case HistoryItemType.EndedByTransfer:
                // When the ride ends by transfer, we need to find all events of the particular ride
                singleRideHistoryEvents.AddRange(TakeEventsUntilRideStart(rideStart: HistoryItemType.Created));
                _rideHistoryEvents.RemoveFirstN(singleRideHistoryEvents.Count);
                break;
            // Any event that does not end a ride is dropped alone and returns an empty group. This
            // keeps the callers' loops moving.
            default:
                // Specific for nearby event, that is not the part of any ride and for some reason, there isn't yet a RideEnded or RideCancel event remaining to be detected
                _rideHistoryEvents.RemoveFirst();
                break;
        }

        return singleRideHistoryEvents;
    }

    /// <summary>
    /// Gets from the history list all the events for a particular ride
    /// </summary>
    private IEnumerable<RideHistoryDto> TakeEventsUntilRideStart(HistoryItemType rideStart)
    {
        foreach (var rideHistoryEvent in _rideHistoryEvents)
        {
            // The start event is yielded before the loop stops, so it becomes the last element of
            // the group. The group is never empty, because the front event is always yielded.
            yield return rideHistoryEvent;

            if (rideHistoryEvent.HistoryItemType == rideStart)
                break;
        }
    }

    /// <summary>
    /// Translates list of all events of the particular ride history to known model
    /// </summary>
    private RideHistoryModel CreateSingleRide(List<RideHistoryDto> singleRideHistoryEvents)
    {
        // The last element is the ride's start event and the first element is its ending event.
        var lastRideEvent = singleRideHistoryEvents.Last();
        var firstRideEvent = singleRideHistoryEvents.First();
        // The timestamp difference is divided by 1000 and read as whole seconds. For example,
        // 1,700,000,090,000 − 1,700,000,000,000 = 90,000, which gives 90 s.
        var rideHistoryData = new RideHistoryModel
        {
            StartDate = lastRideEvent.Timestamp.ToSafeDateTimeOffset().DateTime,
            Duration = TimeSpan.FromSeconds((firstRideEvent.Timestamp - lastRideEvent.Timestamp) / 1000),
            Type = GetRideTypeFromEvents(singleRideHistoryEvents, lastRideEvent, firstRideEvent),
            RideHistoryEvents = mapper.Map<List<RideHistoryEvent>>(singleRideHistoryEvents)
        };

        SetRideGeneralDataIfEventStartedJourney(singleRideHistoryEvents, rideHistoryData);
        SetSelectedSentRides(singleRideHistoryEvents, firstRideEvent, rideHistoryData);

        return rideHistoryData;
    }

    /// <summary>
    /// Gets the ride type based on the history item type.
    /// </summary>
    private static RideConfigurationType GetRideTypeFromEvents(List<RideHistoryDto> singleRideHistoryEvents, RideHistoryDto firstRideEvent, RideHistoryDto lastRideEvent)
    {
        // A ride counts as Basic only when both checked events match. A group with no Created
        // event at all is NearbyDetectedOnly, and any other group is TransferredOnSameRideId.
        if (firstRideEvent.HistoryItemType is HistoryItemType.Created && lastRideEvent.HistoryItemType is HistoryItemType.EndedByTransfer)
            return RideConfigurationType.Basic;

        // If the ride only had nearby event from the RideStarted and till the end, that means that was just the nearby event
        if (singleRideHistoryEvents.All(ride => ride.HistoryItemType is not HistoryItemType.Created))
        {
            return RideConfigurationType.NearbyDetectedOnly;
        }

        return RideConfigurationType.TransferredOnSameRideId;
    }

    /// <summary>
    /// Extract rideHistoryData from additional data if RideStarted has been created
    /// </summary>
    private static void SetRideGeneralDataIfEventStartedJourney(List<RideHistoryDto> singleRideHistoryEvents, RideHistoryModel rideHistoryData)
    {
        // Ride data is taken from the Created event's AdditionalData. For a Basic ride this is the
        // group's last element, and for TransferredOnSameRideId it is the first Created event
        // found. TransferredOnSameRideId groups always contain a Created event, so First with a
        // predicate does not throw there.
        var rideDataString = rideHistoryData.Type switch
        {
            RideConfigurationType.Basic => singleRideHistoryEvents.Last().AdditionalData,
            RideConfigurationType.TransferredOnSameRideId => singleRideHistoryEvents.First(e => e.HistoryItemType is HistoryItemType.Created).AdditionalData,
            _ => null // Manually sent rides have null, so we can completelly ignore them
        };

        // When there is no ride data, empty account and vehicle objects are set so that
        // RideHistoryGeneralRideData is never left null.
        rideHistoryData.RideHistoryGeneralRideData = rideDataString is null ? new RideHistoryRideData { AccountInfo = new AccountInfo(), Vehicle = new VehicleTolled() } : JsonConvert.DeserializeObject<RideHistoryRideData>(rideDataString);
    }

    /// <summary>
    /// Extracts all sent numbers to the manually sent summary property
    /// </summary>
    private static void SetSelectedSentRides(List<RideHistoryDto> singleRideHistoryEvents, RideHistoryDto lastRideEvent, RideHistoryModel rideHistoryData)
    {
        // Sent numbers are collected only for cancelled rides. For other rides SelectedSentSummary
        // is not set.
        if (lastRideEvent.HistoryItemType is HistoryItemType.EndedByCancel)
            rideHistoryData.SelectedSentSummary = ExtractAllUniqueSentNumbers(singleRideHistoryEvents);
    }

    /// <summary>
    /// Extracts manually selected sent numbers
    /// </summary>
    private static List<string> ExtractAllUniqueSentNumbers(List<RideHistoryDto> singleRideHistoryEvents) => singleRideHistoryEvents
        .Where(e => e.HistoryItemType is >= HistoryItemType.SuccessfullySent and <= HistoryItemType.SendingFailed)
        .Select(e => JsonConvert.DeserializeObject<RideHistorySpecificSentData>(e.AdditionalData).SentNumber)
        .Distinct()
        .ToList();

    #endregion
}
