/*
 * Contract for recording ride history events. Journey and sent start and stop events carry a
 * caller-supplied long timestamp. Paired low/good or exceeded/not-exceeded events cover trailer
 * weight, battery, GPS and internet, plus a fake-GPS event.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideHistoryEventsService
{
    Task CreateStartJourneyAsync(long timestamp);

    Task CreateEndJourneyAsync(long timestamp);

    Task CreateStartSentAsync(long timestamp);

    Task CreateStopSentAsync(long timestamp);

    /// <summary>
    /// The overloads with a sent number tie the event to one sent item. Cancel exists only in this
    /// numbered form.
    /// </summary>
    Task CreateStartSentAsync(long timestamp, string sentNumber);

    Task CreateCancelSentAsync(long timestamp, string sentNumber);

    Task CreateStopSentAsync(long timestamp, string sentNumber);

    Task CreateTrailerWeightExceededAsync();

    Task CreateTrailerWeightNotExceededAsync();

    Task CreateBatteryLowAsync();

    Task CreateBatteryGoodAsync();

    Task CreateGpsLowAsync();

    Task CreateGpsGoodAsync();

    Task CreateInternetLowAsync();

    Task CreateInternetGoodAsync();
    Task CreateFakeGpsDetectedAsync();
}
