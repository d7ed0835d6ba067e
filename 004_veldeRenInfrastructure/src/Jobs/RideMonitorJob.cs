/*
 * Runs as a Quartz job that drives the ride monitor of the ride service taken from the job data.
 * It records a timer tick, then runs the location-get check and the location-send check, in that
 * order, and uses no execution wrapper.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;
using Quartz;

namespace veldeRen.Infrastructure.Jobs;

[ExcludeFromCodeCoverage]
public class RideMonitorJob : IJob
{
    public const string RideServiceKey = "RideService";
    private IRideService _rideService;

    public async Task Execute([NotNull] IJobExecutionContext context)
    {
        _rideService ??= (IRideService)context.MergedJobDataMap[RideServiceKey];

        _rideService.RideMonitorService.UpdateLastRideTimerTickDateTime();
        await _rideService.RideMonitorService.CheckMonitoringLocationGetAsync(_rideService);
        await _rideService.RideMonitorService.CheckMonitoringLocationSendAsync();
    }
}
