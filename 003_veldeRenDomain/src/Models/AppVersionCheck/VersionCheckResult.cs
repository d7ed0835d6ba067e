/*
 * Plain holder for a version check: a numeric current version plus flags saying whether a newer
 * version exists and whether the version is critical.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.AppVersionCheck;

[ExcludeFromCodeCoverage]
public class VersionCheckResult
{
    public int CurrentVersion { get; set; }

    public bool IsNewVersionExists { get; set; }

    public bool IsVersionCritical { get; set; }
}
