/*
 * Returns the application's package identifier as a string.
 */
namespace veldeRen.Application.Contracts;

public interface IApplicationPackageIdService
{
    string GetId();
}
