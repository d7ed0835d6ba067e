/*
 * Checks whether a given vehicle is still present in the backend status and classifies the answer
 * as available, changed, not available or gone from the account.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Infrastructure.Services
{
    public class VehicleVerificationService : IVehicleVerificationService
    {
        private readonly IRecentVehiclePopupsService _recentVehiclePopupsService;
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;

        public VehicleVerificationService(
            IRecentVehiclePopupsService recentVehiclePopupsService,
            IBackendCommunicationHelper backendCommunicationHelper)
        {
            _recentVehiclePopupsService = recentVehiclePopupsService;
            _backendCommunicationHelper = backendCommunicationHelper;
        }

        public async Task<VehicleAvailabilityStatus> VerifyVehicleAvailabilityAsync(
            Domain.Models.RideConfiguration.Vehicle vehicle, StatusResult statusResult = null)
        {
            // A caller that already holds a status can pass it to avoid a second backend request.
            // Otherwise a refreshed status is fetched without cancellation.
            statusResult ??= await _backendCommunicationHelper.GetRefreshedStatusAsync(CancellationToken.None);
            
            if(statusResult?.Vehicles == null) return VehicleAvailabilityStatus.NotAvailable;
            
            // Matching is by Id only. If the vehicle isn't listed but others are, the result is
            // VehicleChanged, and an empty list falls through to the popup below.
            if (statusResult.Vehicles.Any(x => x.Id == vehicle.Id)) return VehicleAvailabilityStatus.Available;

            if (statusResult.Vehicles.Any()) return VehicleAvailabilityStatus.VehicleChanged;

            // The account has no vehicles left, so the popup is shown before returning
            // RecentVehicleChangedToNull.
            await _recentVehiclePopupsService.ShowRecentVehicleChangedToNullAsync();
            return VehicleAvailabilityStatus.RecentVehicleChangedToNull;
        }
        
    }
}
