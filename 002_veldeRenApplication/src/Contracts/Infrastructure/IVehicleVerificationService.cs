/*
 * Contract for checking whether a vehicle is available, returning a VehicleAvailabilityStatus. The
 * status result is optional. The alias makes Vehicle mean the ride-configuration model here.
 */
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;
using Vehicle = veldeRen.Domain.Models.RideConfiguration.Vehicle;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IVehicleVerificationService
{
    Task<VehicleAvailabilityStatus> VerifyVehicleAvailabilityAsync(Vehicle vehicle, StatusResult statusResult = null);
}
