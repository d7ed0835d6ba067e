/*
 * Contract for building, from the ride configuration, either the sent lists for a given SentStatus
 * or the flat list of sent items.
 */
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ISentListProvider
{
    IList<SentList> GetSentListFromRideConfiguration(SentStatus sentStatus);

    IList<SentItem> GetSentItemsFromRideConfiguration();
}
