/*
 * Declares one async check of whether new regulations or a new version exist.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IApplicationStateService
{
    Task<bool> NewRegulationsOrVersionExistsAsync();
}
