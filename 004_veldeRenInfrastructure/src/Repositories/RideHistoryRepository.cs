/*
 * Stores ride history records in the base repository and reads or prunes them by their millisecond
 * Unix timestamp, returning reads newest first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;

namespace veldeRen.Infrastructure.Repositories;

[ExcludeFromCodeCoverage]
public class RideHistoryRepository : RepositoryBase<RideHistory>, IRideHistoryRepository
{
    public RideHistoryRepository(IRepositorySchemaService repositorySchemaService,
        IRepositoryEncryptionService databaseEncryptionKeyService) : base(repositorySchemaService, databaseEncryptionKeyService)
    {
    }

    /// <summary>
    /// Both bounds are inclusive, so a range from 1000 to 2000 keeps records stamped 1000 and 2000.
    /// </summary>
    public IList<RideHistory> GetForPeriod(long timestampFrom, long timestampTo) => GetAll()
            .Where(x => x.Timestamp >= timestampFrom && x.Timestamp <= timestampTo)
            .OrderByDescending(x => x.Timestamp).ToList();

    /// <summary>
    /// The matches are copied into a list before each one is deleted, so deletion does not run
    /// during enumeration of the query.
    /// </summary>
    public void DeleteObsolete(int monthsCount = 3) => GetAll()
        .Where(x => DateTimeOffset.FromUnixTimeMilliseconds(x.Timestamp).DateTime < DateTime.Now.AddMonths(-monthsCount)).ToList()
        .ForEach(Delete);

    public IList<RideHistory> GetAllSortedByTimestamp() => GetAll().OrderByDescending(x => x.Timestamp)
        .ToList();
}
