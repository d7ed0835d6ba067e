/*
 * Contract returning a manifest resource as a string, looked up by its path.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IManifestResourceProvider
{
    string GetResource(string resourcePath);
}
