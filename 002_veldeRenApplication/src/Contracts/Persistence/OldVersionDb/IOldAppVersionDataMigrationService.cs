/*
 * Contract for migrating data left by an older app version, separately for iOS and Android, plus a
 * check whether the iOS app was registered.
 */
using veldeRen.Domain.Models.OldVersion;

namespace veldeRen.Application.Contracts.Persistence.OldVersionDb;

public interface IOldAppVersionDataMigrationService
{
    Task<bool> IsIosAppRegisteredAsync();

    Task<MigrationResult> MigrateIosDataAsync();

    Task<MigrationResult> MigrateAndroidDataAsync();
}
