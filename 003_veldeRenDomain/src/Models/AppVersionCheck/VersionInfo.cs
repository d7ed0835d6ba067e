using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace veldeRen.Domain.Models.AppVersionCheck;

/// <summary>
/// Published version info read with Newtonsoft using camelCase keys.
/// </summary>
[ExcludeFromCodeCoverage]
public class VersionInfo
{
    /// <summary>
    /// Last stable version.
    /// </summary>
    [JsonProperty("latestVersion")]
    public string LatestVersion { get; set; }

    /// <summary>
    /// Version number from which is misleading renew after problems etc.
    /// </summary>
    [JsonProperty("criticalVersion")]
    public string CriticalVersion { get; set; }
}
