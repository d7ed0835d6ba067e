/*
 * Runs as a Quartz job that asks the backend communication helper to set the status, passing the
 * work through the execution wrapper's network-required variant.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Wrappers;
using Quartz;

namespace veldeRen.Infrastructure.Jobs;

[ExcludeFromCodeCoverage]
public class StatusRefreshJob : IJob
{
    public const string BackendCommunicationHelperKey = "BackendCommunicationHelper";
    private IBackendCommunicationHelper _backendCommunicationHelper;
    public const string ExecutionWrapperKey = "ExecutionWrapper";
    private IExecutionWrapper _executionWrapper;

    public async Task Execute([NotNull] IJobExecutionContext context)
    {
        // ??= reads each service from the merged job data map only while the field is still null.
        _backendCommunicationHelper ??= (IBackendCommunicationHelper)context.MergedJobDataMap[BackendCommunicationHelperKey];
        _executionWrapper ??= (IExecutionWrapper)context.MergedJobDataMap[ExecutionWrapperKey];

        await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            // The token is new and never cancelled; these periodic runs do not reset their own
            // job.
            await _backendCommunicationHelper.SetStatusAsync(new CancellationToken(), resetStatusJob: false);
        });
    }
}
