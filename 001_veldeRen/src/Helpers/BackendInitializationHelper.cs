/*
 * Tries to connect to the backend inside the execution wrapper's network-required path, then
 * navigates to the requested page only if the attempt leaves the status at ApiConnected. The
 * communication helper holds the connection status; this class reads it right after the connect
 * call.
 */
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Helpers;

public class BackendInitializationHelper : IBackendInitializationHelper
{
    private readonly IBackendCommunicationHelper backendCommunicationHelper;
    private readonly IExecutionWrapper executionWrapper;
    private readonly IETollNavigationService veldeRenNavigationService;

    public BackendInitializationHelper(IBackendCommunicationHelper backendCommunicationHelper, IExecutionWrapper executionWrapper, IETollNavigationService veldeRenNavigationService)
    {
        this.backendCommunicationHelper = backendCommunicationHelper;
        this.executionWrapper = executionWrapper;
        this.veldeRenNavigationService = veldeRenNavigationService;
    }

    public async Task PerformBackendInitializationAsync(string navigationPath, CancellationToken cancellationToken)
    {
        // The connect step and the navigation both run inside this one delegate, so neither runs
        // unless the wrapper invokes it.
        await executionWrapper.ExecuteWithNetworkRequiredAsync(
            async () =>
            {
                await backendCommunicationHelper.SetInitialConnectionAsync(cancellationToken);

                // The status is read only after SetInitialConnectionAsync finishes; any other
                // status leaves the current page as it is.
                if (backendCommunicationHelper.BackendInitializationStatus == BackendInitializationStatus.ApiConnected)
                {
                    await veldeRenNavigationService.NavigateAsync(navigationPath);
                }
            });
    }
}
