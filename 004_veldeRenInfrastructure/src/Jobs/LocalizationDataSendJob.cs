/*
 * Runs as a Quartz job that sends localization data for one target system, which it reads from the
 * job data. Execute takes its services from the merged job data map and hands the send to the
 * execution wrapper. The send service gets a callback that uses the jobs service to reset the
 * Quartz job matching the target system.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using Quartz;

namespace veldeRen.Infrastructure.Jobs;

[ExcludeFromCodeCoverage]
public class LocalizationDataSendJob : IJob
{
    public const string LocalizationDataSendServiceKey = "LocalizationDataSendService";
    public const string ExecutionWrapperKey = "ExecutionWrapper";
    public const string LocalizationDataSendJobTargetSystemKey = "TargetSystem";
    private ILocalizationDataSendService _localizationDataSendService;
    private IExecutionWrapper _executionWrapper;

    public const string RemoteSettingsServiceKey = "RemoteSettingsService";
    private IRemoteSettingsService _remoteSettingsService;

    public const string QuartzJobServiceKey = "QuartzJobService";
    private IJobsService _jobsService;

    public async Task Execute([NotNull] IJobExecutionContext context)
    {
        // Each ??= keeps a field that is already set and reads the map only while the field is
        // null. All four services are expected under these key constants when the job is
        // scheduled.
        _localizationDataSendService ??= (ILocalizationDataSendService)context.MergedJobDataMap[LocalizationDataSendServiceKey];
        _executionWrapper ??= (IExecutionWrapper)context.MergedJobDataMap[ExecutionWrapperKey];
        _remoteSettingsService ??= (IRemoteSettingsService)context.MergedJobDataMap[RemoteSettingsServiceKey];
        _jobsService ??= (IJobsService)context.MergedJobDataMap[QuartzJobServiceKey];

        // The lambda blocks on the async send until it finishes, so the wrapper runs it as one
        // synchronous action.
        await _executionWrapper.ExecuteAsync(() => SendLocalizationDataAsync(context).GetAwaiter().GetResult());
    }

    public async Task SendLocalizationDataAsync([NotNull] IJobExecutionContext context)
    {
        // A null value means no target system was set, and nothing is sent.
        var targetSystem = (TargetSystemType?)context.MergedJobDataMap[LocalizationDataSendJobTargetSystemKey];
        if (targetSystem == null)
        {
            return;
        }

        await _localizationDataSendService.SendLocalizationDataAsync(targetSystem.Value, _remoteSettingsService.EventHubPackageSize, async () =>
        {
            // Only the two listed target systems reset a job, and only when a jobs service was
            // supplied. Any other value makes the callback do nothing.
            switch (targetSystem)
            {
                case TargetSystemType.TargetSystemTolledOrLight when _jobsService != null:
                    await _jobsService.ResetJobAsync(JobTypes.TolledLocalizationDataSending);
                    break;
                case TargetSystemType.TargetSystemSent when _jobsService != null:
                    await _jobsService.ResetJobAsync(JobTypes.SentLocalizationDataSending);
                    break;
            }
        });
    }
}
