/*
 * Supplies a fixed list of three environments, each with a short prefix and a display name,
 * building a fresh list on every call so callers can change it without affecting later calls.
 */
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Infrastructure.Providers;

public class AvailableEnvironmentsProvider : IAvailableEnvironmentsProvider
{
    public IList<Domain.Models.Common.Environment> GetAvailableEnvironments() => new List<Domain.Models.Common.Environment>
    {
        new Domain.Models.Common.Environment { Prefix = "DEV", Name = "Development"},
        new Domain.Models.Common.Environment { Prefix = "TEST", Name = "TEST"},
        new Domain.Models.Common.Environment { Prefix = "PREPROD", Name = "Preproduction"},
    };
}
