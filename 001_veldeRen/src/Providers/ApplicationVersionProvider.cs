/*
 * Captures the app version and build number once, at construction, after calling
 * VersionTracking.Track; both properties then keep those values for the object's lifetime.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class ApplicationVersionProvider : IApplicationVersionProvider
{
    public ApplicationVersionProvider()
    {
        VersionTracking.Track();
        Version = VersionTracking.CurrentVersion;
        Build = VersionTracking.CurrentBuild;
    }

    public string Version { get; }

    public string Build { get; }
}
