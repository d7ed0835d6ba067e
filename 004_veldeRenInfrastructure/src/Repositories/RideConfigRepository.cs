/*
 * Stores ride configuration records in the same local database file as the generic repository,
 * with the same schema list, version and optional encryption key. Records are looked up by their
 * Sent flag, and the first match for a flag holds the last used id for that kind of data. The
 * update methods only change an existing record and never insert one, so a record for each flag
 * has to be created first with Add or AddAsync.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;
using Realms;
using Realms.Schema;

namespace veldeRen.Infrastructure.Repositories;

[ExcludeFromCodeCoverage]
public class RideConfigRepository : IRideConfigRepository
{
    private readonly Realm _database;

    public RideConfigRepository(IRepositorySchemaService repositorySchemaService
        , IRepositoryEncryptionService databaseEncryptionKeyService)
    {
        var config = new RealmConfiguration("MauiDatabase.realm");
        config.SchemaVersion = repositorySchemaService.GetVersion();
        // A null service yields a null key through the null-conditional call, and the file is then
        // opened unencrypted.
        config.EncryptionKey = databaseEncryptionKeyService?.GetEncryptionKey();
        config.Schema = new[]
        {
            typeof(NotificationHistory),
            typeof(RideHistory),
            typeof(RideData),
            typeof(RideConfig),
            typeof(Log)
        };

        _database = Realm.GetInstance(config);
    }

    public async Task<RideConfig> AddAsync(RideConfig rideConfig)
    {
        await using var transaction = await _database.BeginWriteAsync();
        var savedItem = _database.Add(rideConfig);
        
        await transaction.CommitAsync().ConfigureAwait(true);
        return savedItem;
    }
    
    public RideConfig Add(RideConfig rideConfig)
    {
        using var transaction = _database.BeginWrite();
        var savedItem = _database.Add(rideConfig);
        
        transaction.Commit();
        return savedItem;
    }

    public long? GetLastKnownId(bool sent)
    {
        // Only the first record with the matching flag is read. Null means no record exists for
        // that flag, which is distinct from a stored id.
        var existingItem = _database.All<RideConfig>().FirstOrDefault(x => x.Sent == sent);
        if (existingItem == null)
        {
            return null;
        }
        
        return existingItem.LastUsedSpoeKasId;
    }

    public IList<RideConfig> GetAll()
    {
        return _database.All<RideConfig>().ToList();
    }

    public async Task DeleteAllAsync()
    {
        await using var transaction = await _database.BeginWriteAsync();

        // RemoveAll deletes every RideConfig in one call rather than looping over the items.
        _database.RemoveAll<RideConfig>();
        await transaction.CommitAsync().ConfigureAwait(true);
    }

    public async Task<RideConfig?> UpdateAsync(RideConfig rideConfig)
    {
        // Null is returned both for a null argument and when no record matches the flag. In the
        // second case the empty transaction still commits.
        if (rideConfig == null)
        {
            return null;
        }
        
        await using var transaction = await _database.BeginWriteAsync();
        
        var existingItem = _database.All<RideConfig>().FirstOrDefault(x => x.Sent == rideConfig.Sent);
        if (existingItem != null)
        {
            existingItem.LastUsedSpoeKasId = rideConfig.LastUsedSpoeKasId;
        }
        
        await transaction.CommitAsync().ConfigureAwait(true);
        return existingItem;
    }
    
    /// <summary>
    /// Performs the same lookup as the other UpdateAsync but takes the id and flag directly. A
    /// missing record is skipped without any signal to the caller.
    /// </summary>
    public async Task UpdateAsync(long lastUsedSpoeKasId, bool isSent)
    {
        await using var transaction = await _database.BeginWriteAsync();
        
        var existingItem = _database.All<RideConfig>().FirstOrDefault(x => x.Sent == isSent);
        if (existingItem != null)
        {
            existingItem.LastUsedSpoeKasId = lastUsedSpoeKasId;
        }
        
        await transaction.CommitAsync().ConfigureAwait(true);
    }
}
