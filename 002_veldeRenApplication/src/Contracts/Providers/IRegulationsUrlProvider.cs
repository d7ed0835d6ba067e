/*
 * Contract fetching the regulations address asynchronously as a string.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IRegulationsUrlProvider
{
    Task<string> GetRegulationsUrlAsync();
}
