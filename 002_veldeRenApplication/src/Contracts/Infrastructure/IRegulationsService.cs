/*
 * Declares regulations handling. Configure takes a new-regulations action. Async calls check for
 * new regulations and fetch the applicable version and the regulation URLs.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Models.Common;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRegulationsService
{
    void Configure(Action newRegulationsExistsAction);

    Task<bool> IsNewRegulationsExistsAsync();

    Task<string> GetApplicableRegulationVersionAsync();

    Task<RegulationUrls> GetRegulationUrlsAsync();
}
