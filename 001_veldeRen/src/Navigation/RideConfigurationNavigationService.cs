using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Navigation
{
    /// <summary>
    /// Opens the ride configuration screen in the ride-configuration flow, which the payment and
    /// recharge screens return to.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RideConfigurationNavigationService : IRideConfigurationNavigationService
    {
        private readonly IETollNavigationService _veldeRenNavigationService;

        public RideConfigurationNavigationService(IETollNavigationService veldeRenNavigationService)
        {
            _veldeRenNavigationService = veldeRenNavigationService;
        }

        public Task GoToRideConfiguration() =>
            _veldeRenNavigationService.NavigateAsync("RideConfiguration", applicationFlow: ApplicationFlow.RideConfiguration);
    }
}
