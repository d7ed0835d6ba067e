/*
 * Repository for ride data that adds reading a package of a given size for one target system,
 * checking for pending events per target, and a record count.
 */
using veldeRen.Domain.Entities;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Persistence;

public interface IRideDataRepository : IAsyncRepository<RideData>
{
    IList<RideData> GetDataPackage(int size, TargetSystemType targetSystemType);

    bool IsAnyEventPending(TargetSystemType targetSystemType);

    int Count { get; }
}
