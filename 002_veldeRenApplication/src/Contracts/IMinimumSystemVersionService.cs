/*
 * Checks the running system version against a minimum version string.
 */
namespace veldeRen.Application.Contracts;

public interface IMinimumSystemVersionService
{
    bool IsCurrentSystemVersionSupported(string minimumSystemVersion);
}
