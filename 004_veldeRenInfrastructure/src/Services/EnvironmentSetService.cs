/*
 * Switches the active environment by its prefix. App settings are reconfigured for that prefix
 * first, and then the prefix is stored as the selected environment.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services;

public class EnvironmentSetService : IEnvironmentSetService
{
    private readonly IAppSettingsService _appSettingsService;
    private readonly ISettings _settings;

    public EnvironmentSetService(
        IAppSettingsService appSettingsService,
        ISettings settings)
    {
        _appSettingsService = appSettingsService;
        _settings = settings;
    }

    /// <summary>
    /// NotNull is only an analysis hint; a null environment still throws when Prefix is read.
    /// </summary>
    public void SetEnvironment(
        [NotNull] veldeRen.Domain.Models.Common.Environment environment) =>
        SetEnvironment(environment.Prefix);

    public void SetEnvironment(
        string environmentPrefix)
    {
        _appSettingsService.Configure(environmentPrefix);
        _settings.SelectedEnvironmentSettings = environmentPrefix;
    }
}
