/*
 * Says whether a migration is needed and performs it, both asynchronously.
 */
namespace veldeRen.Application.Contracts;

public interface IMigrationService
{
    Task<bool> ShouldMigrateAsync();
    Task MigrateAsync();
}
