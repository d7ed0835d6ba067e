/*
 * Contract for reading an older app version's database from a file path with a byte-array
 * password. The iOS read also needs a schema version.
 */
using veldeRen.Domain.Models.OldVersion.Database;

namespace veldeRen.Application.Contracts.Persistence.OldVersionDb;

public interface IOldAppVersionDataProvider
{
    Task<IosData> GetIosOldVersionDataAsync(string dbPath, byte[] dbPassword, ulong schemaVersion);

    Task<AndroidData> GetAndroidOldVersionDataAsync(string dbPath, byte[] dbPassword);
}
