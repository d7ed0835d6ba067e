/*
 * Handles monitoring for vehicles whose ZslBusinessIdList is non-empty.
 * GetVehiclesAvailableForMonitoringAsync filters the refreshed status for such vehicles.
 * StartMonitoringAsync runs inside ExecuteWithNetworkRequiredAsync: it refreshes the status,
 * verifies the ride's vehicle against it through the verification service, activates the vehicle
 * through the activation service and reports the outcome through the passed handlers.
 * MonitoringInProgress is set by StartMonitoringAsync and cleared by FinishMonitoring, which the
 * airplane-mode path also calls before notifying and raising its event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Infrastructure.Services
{
    public class ZslObuService : IZslObuService
    {
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;
        private readonly IVehicleVerificationService _vehicleVerificationService;
        private readonly IRideConfigurationService _rideConfigurationService;
        private readonly IVehicleActivationService _vehicleActivationService;
        private readonly IExecutionWrapper _executionWrapper;
        private readonly IZslObuMonitoringNotificationsService _zslObuMonitoringNotificationsService;

        public ZslObuService(
            IBackendCommunicationHelper backendCommunicationHelper,
            IVehicleVerificationService vehicleVerificationService,
            IRideConfigurationService rideConfigurationService,
            IVehicleActivationService vehicleActivationService,
            IExecutionWrapper executionWrapper,
            IZslObuMonitoringNotificationsService zslObuMonitoringNotificationsService
            )
        {
            _backendCommunicationHelper = backendCommunicationHelper;
            _vehicleVerificationService = vehicleVerificationService;
            _rideConfigurationService = rideConfigurationService;
            _vehicleActivationService = vehicleActivationService;
            _executionWrapper = executionWrapper;
            _zslObuMonitoringNotificationsService = zslObuMonitoringNotificationsService;
        }
        
        /// <summary>
        /// Changed only by StartMonitoringAsync and by the finish methods below.
        /// </summary>
        public bool MonitoringInProgress { get; private set; }
        /// <summary>
        /// Raised by FinishMonitoringForAirplaneModeAsync after the termination notification has
        /// been shown.
        /// </summary>
        public EventHandler MonitoringFinishedForAirplaneModeEvent { get; set; }

        public async Task<IList<Vehicle>> GetVehiclesAvailableForMonitoringAsync(CancellationToken cancellationToken = default)
        {
            var statusResult = await _backendCommunicationHelper.GetRefreshedStatusAsync(cancellationToken);
            
            var vehiclesAvailableForMonitoring = statusResult?
                .Vehicles?
                .Where(x => x.ZslBusinessIdList != null && x.ZslBusinessIdList.Any())
                .ToList();

            // An empty result is returned as null, so callers test for null rather than for an
            // empty list.
            return vehiclesAvailableForMonitoring is { Count: > 0 } ? vehiclesAvailableForMonitoring : null;
        }

        public async Task StartMonitoringAsync(EventHandler onSuccessHandler, EventHandler<VehicleAvailabilityStatus> vehicleNotAvailableEventHandler = null, EventHandler activationFailedEventHandler = null, CancellationToken cancellationToken = default)
        {
                    await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
                    {
                        // The freshly fetched status is handed to the verification service so it
                        // doesn't request the status again.
                        var status = await _backendCommunicationHelper.GetRefreshedStatusAsync(cancellationToken);
                        var vehicle = _rideConfigurationService.GetRideConfiguration()?.Vehicle;
                        if (vehicle != null)
                        {
                            var vehicleAvailability = await _vehicleVerificationService.VerifyVehicleAvailabilityAsync(vehicle, status);
                            if (vehicleAvailability == VehicleAvailabilityStatus.Available)
                            {
                                // Activation reports back through callbacks. Success calls
                                // onSuccessHandler with this service as sender, and failure calls
                                // activationFailedEventHandler if one was given.
                                await _vehicleActivationService.ActivateAsync(() => onSuccessHandler(this, EventArgs.Empty), () =>
                                {
                                    activationFailedEventHandler?.Invoke(this, EventArgs.Empty);
                                });
                            }
                            else
                            {
                                // Any outcome other than Available, such as VehicleChanged, is
                                // passed to the handler unchanged.
                                vehicleNotAvailableEventHandler?.Invoke(this, vehicleAvailability);
                            }
                        }
                        
                        // Runs after verification and activation have returned, whatever their
                        // outcome, and also when the ride configuration has no vehicle.
                        MonitoringInProgress = true;
                    });
        }

        public void FinishMonitoring()
        {
            MonitoringInProgress = false;
        }

        public async Task FinishMonitoringForAirplaneModeAsync()
        {
            // The flag is cleared before the notification is awaited, and the event is raised only
            // after the notification.
            FinishMonitoring();
            await _zslObuMonitoringNotificationsService.ShowMonitoringTerminationNotificationAsync();
            MonitoringFinishedForAirplaneModeEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
