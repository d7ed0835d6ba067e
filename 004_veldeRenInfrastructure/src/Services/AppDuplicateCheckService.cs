/*
 * Checks whether this installation counts as a duplicate by authenticating against the backend
 * through the execution wrapper with network errors ignored. It returns true only when the
 * exception captured in the result is a RequestGoneException.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Exceptions;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services
{
    public class AppDuplicateCheckService : IAppDuplicateCheckService
    {
        private readonly IExecutionWrapper _executionWrapper;
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;

        public AppDuplicateCheckService(IExecutionWrapper executionWrapper, IBackendCommunicationHelper backendCommunicationHelper)
        {
            _executionWrapper = executionWrapper;
            _backendCommunicationHelper = backendCommunicationHelper;
        }

        public async Task<bool> IsAppDuplicatedAsync()
        {
            var result = await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                await _backendCommunicationHelper.AuthenticateAsync(CancellationToken.None);
            }, ignoreNetworkError: true);

            // A lost connection yields a failed result that carries no exception, so it reads as
            // not duplicated.
            return result != null && result.Exception is RequestGoneException;
        }
    }
}
