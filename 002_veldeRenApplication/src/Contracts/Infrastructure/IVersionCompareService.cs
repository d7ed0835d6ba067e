/*
 * Contract for ordering build-number and version strings. Each method answers whether the first
 * argument is lower than the second.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface IVersionCompareService
{
    bool IsBuildNumberLessThan(string build1, string build2);

    bool IsVersionLessThan(string version1, string version2);
}
