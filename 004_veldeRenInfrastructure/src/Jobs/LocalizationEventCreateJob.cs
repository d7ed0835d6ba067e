/*
 * Runs as a Quartz job that turns the last known location into a location record for one target
 * system. Execute fills its services from the merged job data map and runs the work through the
 * execution wrapper. For the Sent target the location goes to the Sent service. Any other value,
 * including a missing one, creates a ride location event for the tolled-or-light system. When no
 * location is known yet, the job asks the GPS provider for a fix once and then reads the last
 * location again.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;
using Quartz;

namespace veldeRen.Infrastructure.Jobs;

[ExcludeFromCodeCoverage]
public class LocalizationEventCreateJob : IJob
{
    public const string LastLocationProviderKey = "LastLocationProvider";
    private ILastLocationProvider _lastLocationProvider;

    public const string RideEventsServiceKey = "RideEventsService";
    private IRideEventsService _rideEventsService;

    public const string SentServiceKey = "SentService";
    private ISentService _sentService;

    public const string ExecutionWrapperKey = "ExecutionWrapper";
    private IExecutionWrapper _executionWrapper;

    public const string LocalizationEventCreateJobTargetSystemKey = "TargetSystem";

    public const string GpsProviderKey = "GpsProvider";
    private IGpsProvider _gpsProvider;

    public const string LoggingServiceKey = "LoggingService";
    private ILoggingService _loggingService;

    public async Task Execute([NotNull] IJobExecutionContext context)
    {
        _lastLocationProvider ??= (ILastLocationProvider)context.MergedJobDataMap[LastLocationProviderKey];
        _rideEventsService ??= (IRideEventsService)context.MergedJobDataMap[RideEventsServiceKey];
        _sentService ??= (ISentService)context.MergedJobDataMap[SentServiceKey];
        _executionWrapper ??= (IExecutionWrapper)context.MergedJobDataMap[ExecutionWrapperKey];
        _gpsProvider ??= (IGpsProvider)context.MergedJobDataMap[GpsProviderKey];
        _loggingService ??= (ILoggingService)context.MergedJobDataMap[LoggingServiceKey];

        // As in the data send job, the lambda blocks until the async work completes.
        await _executionWrapper.ExecuteAsync(() => CreateLocalizationEventAsync(context).GetAwaiter().GetResult());
    }

    public async Task CreateLocalizationEventAsync([NotNull] IJobExecutionContext context)
    {
        var targetSystem = (TargetSystemType?)context.MergedJobDataMap[LocalizationEventCreateJobTargetSystemKey];

        if (targetSystem == TargetSystemType.TargetSystemSent)
        {
            // The Sent branch reads the last location with false and the other branch with true. A
            // null provider yields null through ?., which leads to the GPS request below.
            VeldeRenLocation lastKnownSentLocation = _lastLocationProvider?.GetLastKnownLocation(false);

            if (lastKnownSentLocation == null)
            {
                // Failures of this request are logged and swallowed. The second read may therefore
                // still be null, and then nothing is stored.
                await TryRequestCurrentLocationAsync();
                lastKnownSentLocation = _lastLocationProvider?.GetLastKnownLocation(false);
            }

            if (lastKnownSentLocation != null)
            {
                await _sentService.TryStoreLocationAsync(lastKnownSentLocation);
            }
        }
        else
        {
            // This branch runs for TolledOrLight, for any other value and for a null target
            // system, because only Sent is tested above.
            VeldeRenLocation lastKnownTolledLocation = _lastLocationProvider?.GetLastKnownLocation(true);

            if (lastKnownTolledLocation == null)
            {
                await TryRequestCurrentLocationAsync();
                lastKnownTolledLocation = _lastLocationProvider?.GetLastKnownLocation(true);
            }

            if (lastKnownTolledLocation != null)
            {
                await _rideEventsService.CreateLocationEventAsync(lastKnownTolledLocation, TargetSystemType.TargetSystemTolledOrLight);
            }
        }
    }

    private async Task TryRequestCurrentLocationAsync()
    {
        try
        {
            await _gpsProvider.RequestCurrentLocationAsync();
        }
        catch (Exception exception)
        {
            // The message tags the log entry with the class and method names. The exception does
            // not reach the wrapper.
            await _loggingService.LogErrorAsync(exception, $"{nameof(LocalizationEventCreateJob)} - {nameof(TryRequestCurrentLocationAsync)}()");
        }
    }
}
