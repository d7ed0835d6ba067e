// Stands in for Realm: where a database lives and what it holds.
namespace Realms;

public abstract class RealmConfigurationBase
{
    protected RealmConfigurationBase(string optionalPath)
    {
        var path = string.IsNullOrEmpty(optionalPath) ? "default.realm" : optionalPath;
        DatabasePath = Path.GetFullPath(Path.IsPathRooted(path) ? path : Path.Combine(InteropConfig.DefaultStorageFolder, path));
    }

    /// <summary>Full path of the database file.</summary>
    public string DatabasePath { get; }

    public ulong SchemaVersion { get; set; }

    /// <summary>Key of a 64-byte encrypted file, or null.</summary>
    public byte[] EncryptionKey { get; set; }

    /// <summary>The classes the database holds (all stored classes when null).</summary>
    public Type[] Schema { get; set; }
}

public class RealmConfiguration : RealmConfigurationBase
{
    public RealmConfiguration(string optionalPath = null)
        : base(optionalPath)
    {
    }
}

/// <summary>Where databases given by a relative path are kept.</summary>
public static class InteropConfig
{
    private static string _defaultStorageFolder;

    /// <summary>The folder relative database paths start from; the current directory unless set.</summary>
    public static string DefaultStorageFolder
    {
        get => _defaultStorageFolder ?? Environment.CurrentDirectory;
        set => _defaultStorageFolder = value;
    }
}
