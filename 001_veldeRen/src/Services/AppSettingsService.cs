/*
 * Reads settings from JSON files embedded in the app assembly. Configure always loads the global
 * file first and then layers a named file over it if that file exists, so the named file's keys
 * win. GetConfigValue reads from the resulting configuration and rebuilds it from the global file
 * alone if it is null.
 */
using veldeRen.Application.Contracts;
using Microsoft.Extensions.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class AppSettingsService : IAppSettingsService
{
    private const string GlobalConfigName = "veldeRen.appsettings.GLOBAL.json";
    private IConfigurationRoot Configuration { get; set; } = new ConfigurationBuilder().AddJsonStream(typeof(App).GetTypeInfo().Assembly.
                                                                       GetManifestResourceStream(GlobalConfigName)).Build();

    public void Configure(string appSettingsName)
    {
        var builder = new ConfigurationBuilder();

        builder.AddJsonStream(typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream(GlobalConfigName));

        // A missing resource gives null, so an unknown name leaves only the global settings in
        // effect.
        Stream stream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream($"veldeRen.appsettings.{appSettingsName}.json");
        if (stream is not null)
        {
            builder.AddJsonStream(stream);
        }

        Configuration = builder.Build();
    }

    public string GetConfigValue(string configValuePath)
    {
        if (Configuration is not null)
        {
            // GetRequiredSection throws when no section exists at the path, so an absent key fails
            // instead of returning empty.
            return Configuration.GetRequiredSection(configValuePath).Value;
        }

        Configure("GLOBAL");
        return Configuration.GetRequiredSection(configValuePath).Value ?? string.Empty;
    }
}
