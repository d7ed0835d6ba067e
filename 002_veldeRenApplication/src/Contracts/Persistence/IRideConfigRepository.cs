/*
 * Repository for ride configuration records. It does not extend the generic repository, so it
 * declares its own add, update and delete-all methods. GetLastKnownId may return null and is split
 * by the sent flag.
 */
using veldeRen.Domain.Entities;

namespace veldeRen.Application.Contracts.Persistence;

public interface IRideConfigRepository
{
    Task<RideConfig> AddAsync(RideConfig rideConfig);

    RideConfig Add(RideConfig rideConfig);

    long? GetLastKnownId(bool sent);

    IList<RideConfig> GetAll();

    Task DeleteAllAsync();

    Task<RideConfig> UpdateAsync(RideConfig rideConfig);

    Task UpdateAsync(long lastUsedSpoeKasId, bool isSent);
}
