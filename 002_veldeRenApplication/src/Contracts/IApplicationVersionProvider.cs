/*
 * Exposes the application version and build strings as read-only properties.
 */
namespace veldeRen.Application.Contracts;

public interface IApplicationVersionProvider
{
    string Version { get; }
    string Build { get; }
}
