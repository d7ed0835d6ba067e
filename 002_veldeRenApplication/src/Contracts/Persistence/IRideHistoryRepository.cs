/*
 * Ride history repository that adds reads for a timestamp range and sorted by timestamp. It also
 * removes obsolete records, three months by default.
 */
using veldeRen.Domain.Entities;

namespace veldeRen.Application.Contracts.Persistence;

public interface IRideHistoryRepository : IAsyncRepository<RideHistory>
{
    IList<RideHistory> GetForPeriod(long timestampFrom, long timestampTo);

    void DeleteObsolete(int monthsCount = 3);

    IList<RideHistory> GetAllSortedByTimestamp();
}
