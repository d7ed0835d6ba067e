/*
 * Contract for reading stored ride history, either every record or only the most recent ride.
 */
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRideHistoryService
{
    Task<IList<RideHistoryModel>> GetAllAsync();
    Task<RideHistoryModel> GetLastRideAsync();
}
