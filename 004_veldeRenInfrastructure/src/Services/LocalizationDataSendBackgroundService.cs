/*
 * Starts and supervises background jobs that send pending ride data to two kinds of target system,
 * tolled-or-light and sent. A start configures a job for each kind with pending events and points
 * the event store at the address from the current status. It then starts those jobs and polls
 * every three seconds until nothing is pending, raises Finished and stops both jobs. IsSending is
 * the shared flag that guards start, stop and restart and ends the polling loop.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Features.RideData.Queries.IsAnyRideDataEventPending;
using veldeRen.Application.Helpers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Options;
using MediatR;

namespace veldeRen.Infrastructure.Services;

public class LocalizationDataSendBackgroundService : ILocalizationDataSendBackgroundService
{
    private readonly IEventStoreService _eventStoreService;
    private readonly IJobsService _jobsService;
    private readonly IMediator _mediator;
    private readonly IStatusProvider _statusProvider;

    private const int RetryInMilliseconds = 3000;

    public LocalizationDataSendBackgroundService(
        IMediator mediator,
        IJobsService jobsService,
        IEventStoreService eventStoreService,
        IStatusProvider statusProvider)
    {
        _mediator = mediator;
        _jobsService = jobsService;
        _eventStoreService = eventStoreService;
        _statusProvider = statusProvider;
    }

    public bool IsSending { get; private set; }
    public EventHandler<LocalizationDataSendState> DataSendStatusChangedEvent { get; set; } = null!;

    public async Task StartSendingLocationDataAsync()
    {
        if (IsSending) return;

        // Both jobs are configured with a 20-second send interval.
        var samplingRate = 20;
        LocalizationDataSendingOptions tolledLocalizationDataSendingOptions = null;
        LocalizationDataSendingOptions sentLocalizationDataSendingOptions = null;

        var anyTolledRideDataExists = await _mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemTolledOrLight));
        if (anyTolledRideDataExists)
        {
            tolledLocalizationDataSendingOptions =
                GetLocalizationDataSendingOptions("TolledLocalizationDataSendJob", samplingRate);
        }

        var anySentRideDataExists = await _mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemSent));
        if (anySentRideDataExists)
        {
            sentLocalizationDataSendingOptions =
                GetLocalizationDataSendingOptions("SentLocalizationDataSendJob", samplingRate);
        }

        // With nothing pending for either kind, no job is configured or started and IsSending
        // stays false.
        if (tolledLocalizationDataSendingOptions == null && sentLocalizationDataSendingOptions == null) return;

        _jobsService.ConfigureLocalizationDataSendJob(tolledLocalizationDataSendingOptions,
            sentLocalizationDataSendingOptions);

        var statusResult = _statusProvider.GetStatus();
        // Without an event stream address and authorization header, the method returns after
        // configuring the jobs but before starting them, which leaves IsSending false.
        if (statusResult?.EventStream?.Address == null || statusResult.EventStream.AuthorizationHeader == null) return;
        // The address is split into a base URL and a path for the event store.
        _eventStoreService.Configure(UrlHelper.GetBaseUrl(statusResult.EventStream.Address),
            statusResult.EventStream.AuthorizationHeader, UrlHelper.GetPathFromUrl(statusResult.EventStream.Address));

        if (tolledLocalizationDataSendingOptions != null)
        {
            await _jobsService.StartJobsAsync(JobTypes.TolledLocalizationDataSending);
        }

        if (sentLocalizationDataSendingOptions != null)
        {
            await _jobsService.StartJobsAsync(JobTypes.SentLocalizationDataSending);
        }

        // This is set only once at least one job has started; the monitoring loop below runs only
        // while it is true.
        IsSending = true;

        // The loop is awaited, so the task returned by this method does not complete until sending
        // stops.
        await StartLocalizationDataSendJobsMonitoringAsync();
    }

    private static LocalizationDataSendingOptions GetLocalizationDataSendingOptions(string name, int samplingRate)
        => new (name, localizationSendTimeIntervalInSeconds: samplingRate);

    private async Task StartLocalizationDataSendJobsMonitoringAsync()
    {
        while (IsSending)
        {
            var anyTolledRideDataExists = await _mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemTolledOrLight));
            var anySentRideDataExists = await _mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.TargetSystemSent));
            
            // When both kinds report nothing pending, Finished is raised before the jobs stop. The
            // loop then waits one more delay and exits because IsSending is now false.
            if (anyTolledRideDataExists == false && anySentRideDataExists == false)
            {
                DataSendStatusChangedEvent?.Invoke(this, LocalizationDataSendState.Finished);
                await StopSendingLocationDataAsync();
            }

            await Task.Delay(RetryInMilliseconds);
        }
    }

    public async Task StopSendingLocationDataAsync()
    {
        if (!IsSending) return;

        // Clearing the flag first ends the monitoring loop after its current delay. Both job types
        // are stopped even if only one was started.
        IsSending = false;
        await _jobsService.StopJobsAsync(JobTypes.TolledLocalizationDataSending);
        await _jobsService.StopJobsAsync(JobTypes.SentLocalizationDataSending);
    }

    public async Task RestartSendingLocationDataAsync()
    {
        // Restart resets both job types and does nothing when no send is running.
        if (!IsSending) return;

        await _jobsService.ResetJobAsync(JobTypes.TolledLocalizationDataSending);
        await _jobsService.ResetJobAsync(JobTypes.SentLocalizationDataSending);
    }
}
