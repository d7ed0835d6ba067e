/*
 * Contract listing the environments. The alias keeps Environment as the domain model rather than
 * System.Environment.
 */
using Environment = veldeRen.Domain.Models.Common.Environment;

namespace veldeRen.Application.Contracts.Providers;

public interface IAvailableEnvironmentsProvider
{
    IList<Environment> GetAvailableEnvironments();
}
