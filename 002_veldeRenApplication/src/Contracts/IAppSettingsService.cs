/*
 * Loads a named settings source, then reads values by path.
 */
namespace veldeRen.Application.Contracts;

public interface IAppSettingsService
{
    void Configure(string appSettingsName);
    string GetConfigValue(string configValuePath);
}
