namespace veldeRen.Infrastructure.Services;

/// <summary>
/// Old app versions' resource keys mapped to this version's keys, used when migrating stored
/// notifications. The key lists of the old versions are not known here, so both maps are empty
/// and every key is kept as it is.
/// </summary>
public static class ResourcesMap
{
    public static readonly IReadOnlyDictionary<string, string> AndroidResourcesMap = new Dictionary<string, string>();

    public static readonly IReadOnlyDictionary<string, string> IosResourcesMap = new Dictionary<string, string>();
}
