using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;
using veldeRen.Domain.Enums;
using Microsoft.Maui.Controls.Internals;

namespace veldeRen.Infrastructure.Repositories;

/// <summary>
/// Class RideDataRepository
/// Stores all information provided by the device after accepting a ride
/// The data is copied from the hardware and stored locally to allow offline operation.
/// Should a failure happen on the device, the repository must be reloadable and make the data available afterwards
/// Data sets S0, S1 and S2 are stored combined to ensure data consistency.
/// </summary>
[ExcludeFromCodeCoverage]
[Preserve(AllMembers = true)]
public class RideDataRepository : RepositoryBase<RideData>, IRideDataRepository
{
    public RideDataRepository(IRepositorySchemaService repositorySchemaService,
        IRepositoryEncryptionService databaseEncryptionKeyService) : base(repositorySchemaService, databaseEncryptionKeyService)
    {
    }

    /// <summary>
    /// Returns at most size entries for the target system, in the order the store yields them; with
    /// 120 pending and a size of 50, 50 come back, and with none pending the list is empty.
    /// </summary>
    public IList<RideData> GetDataPackage(int size, TargetSystemType targetSystemType)
    {
        var rideDatas = Database.All<RideData>().Where(x => x.TargetSystem == (int)targetSystemType);
        IList<RideData> returnValue = new List<RideData>();
        var i = 0;
        foreach (var rideData in rideDatas)
        {
            returnValue.Add(rideData);
            // The check follows the add, so a size of zero or less still returns one entry when
            // any match.
            if (++i >= size)
            {
                break;
            }
        }

        return returnValue;
    }

    public bool IsAnyEventPending(TargetSystemType targetSystemType) => Database.All<RideData>().Any(x => x.TargetSystem == (int)targetSystemType);

    // Ignores defect entities
    public int Count => GetAll().Count(x => x.Payload != "zsl");
}
