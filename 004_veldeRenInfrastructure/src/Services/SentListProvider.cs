/*
 * Builds, from the current ride configuration, the sent lists narrowed to items with one given
 * status, and a flat list of every sent item across all lists. When no configuration exists, both
 * methods return a new empty list.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideConfiguration;

namespace veldeRen.Infrastructure.Services;

public class SentListProvider : ISentListProvider
{
    private readonly IRideConfigurationService _rideConfigurationService;
    private readonly List<SentList> _sentList;

    public SentListProvider(IRideConfigurationService rideConfigurationService)
    {
        _rideConfigurationService = rideConfigurationService;
        _sentList = new List<SentList>();
    }

    public IList<SentList> GetSentListFromRideConfiguration(SentStatus sentStatus)
    {
        _sentList.Clear();
        var rideConfiguration = _rideConfigurationService.GetRideConfiguration();

        if (rideConfiguration is null)
        {
            return new List<SentList>();
        }

        foreach (var sent in rideConfiguration.SENTConfig.SentList)
        {
            var items = sent.Items.Where(x => x.SentStatus == (int)sentStatus).ToList();
            if (items.Count > 0)
            {
                _sentList.Add(new SentList
                                  {
                                      Items = items,
                                      Name = sent.Name
                                  });
            }
        }

        // The returned list is the provider's own field, so the next call clears and refills a
        // list an earlier caller still holds. Sent lists with no item of the requested status are
        // left out.
        return _sentList;
    }

    public IList<SentItem> GetSentItemsFromRideConfiguration()
    {
        return _rideConfigurationService.GetRideConfiguration()?.SENTConfig?.SentList.SelectMany(x => x.Items).ToList() ?? new List<SentItem>();
    }
}
