/*
 * Answers whether the user has new regulations or an app update to act on, checking regulations
 * first and asking the version service only when regulations are unchanged. Both checks run inside
 * the execution wrapper with network and server errors ignored. When offline, or when a request
 * fails with an exception the wrapper catches, the answer stays false.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services
{

    public class ApplicationStateService : IApplicationStateService
    {
        private readonly IRegulationsService _regulationsService;
        private readonly IAppVersionCheckService _appVersionCheckService;
        private readonly IExecutionWrapper _executionWrapper;

        public ApplicationStateService(IRegulationsService regulationsService, IAppVersionCheckService appVersionCheckService, IExecutionWrapper executionWrapper)
        {
            _regulationsService = regulationsService;
            _appVersionCheckService = appVersionCheckService;
            _executionWrapper = executionWrapper;
        }

        public async Task<bool> NewRegulationsOrVersionExistsAsync()
        {
            bool result = false;

            _ = await _executionWrapper.ExecuteWithNetworkRequiredAsync(
                    action: async () =>
                    {
                        if (await _regulationsService.IsNewRegulationsExistsAsync())
                        {
                            result = true;
                        }
                        else
                        {
                            // This version check may also invoke the update callback configured on
                            // the version service.
                            result = (await _appVersionCheckService.IsNewVersionExistsAsync()).IsNewVersionExists;
                        }
                    },
                    ignoreNetworkError: true,
                    ignoreServerError: true);

            return result;
        }
    }
}
