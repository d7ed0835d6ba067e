/*
 * Contract giving the current system version string and checking it against a minimum allowed
 * version.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IVersioningProvider
{
    string GetCurrentSystemVersionString();

    bool VersionAllowed(string minimumAllowedVersion);
}
