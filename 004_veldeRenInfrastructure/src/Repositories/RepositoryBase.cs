/*
 * Generic repository over a local Realm database file, opened with a fixed list of entity types,
 * the schema version from a schema service and an optional encryption key. Inserts give an entity
 * whose id is 0 the current highest id plus one, inside the same write transaction as the add.
 * Removals come in synchronous and asynchronous pairs, and each wraps all its removals in one
 * write transaction committed at the end, so a batch is applied together. "Oldest" means lowest
 * id.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Base;
using veldeRen.Domain.Entities;
using Realms;
using Realms.Schema;

namespace veldeRen.Infrastructure.Repositories;

[ExcludeFromCodeCoverage]
public class RepositoryBase<T> : IAsyncRepository<T>
    where T : IEntity
{
    protected Realm Database { get; }
    public RealmConfigurationBase DatabaseConfiguration => Database.Config;

    public RepositoryBase(IRepositorySchemaService repositorySchemaService, IRepositoryEncryptionService? databaseEncryptionKeyService = null)
    {
        // RideConfigRepository opens the same file with the same schema list and version, so the
        // two configurations are kept identical.
        var config = new RealmConfiguration("MauiDatabase.realm");
        config.SchemaVersion = repositorySchemaService.GetVersion();
        // Without an encryption service the key is null and the file is opened unencrypted.
        config.EncryptionKey = databaseEncryptionKeyService?.GetEncryptionKey();
        config.Schema = new[]
        {
            typeof(NotificationHistory),
            typeof(RideHistory),
            typeof(RideData),
            typeof(RideConfig),
            typeof(Log)
        };

        Database = Realm.GetInstance(config);
    }

    public T Add(T entity)
    {
        using var transaction = Database.BeginWrite();

        // The id is assigned inside the write transaction, so reading the maximum and adding the
        // object happen together. For example, a new entity with existing ids 3 and 7 gets id 8.
        SetEntityId(entity);
        var savedItem = Database.Add(entity);

        transaction.Commit();
        return savedItem;
    }

    public void AddMany(IEnumerable<T> entities)
    {
        if (entities == null)
        {
            return;
        }

        using var transaction = Database.BeginWrite();
        // Each SetEntityId call sees the objects added earlier in this transaction. Two new
        // entities added to an empty collection therefore get ids 1 and 2.
        foreach (var item in entities)
        {
            SetEntityId(item);
            Database.Add(item);
        }

        transaction.Commit();
    }

    public async Task<T> AddAsync(T entity)
    {
        await using var transaction = await Database.BeginWriteAsync();
        
        SetEntityId(entity);
        var savedItem = Database.Add(entity);
        
        await transaction.CommitAsync().ConfigureAwait(false);
        return savedItem;
    }

    public async Task DeleteAsync(T entity)
    {
        await Database.WriteAsync(() => Database.Remove(entity)).ConfigureAwait(false);
    }

    public void Delete(T entity)
    {
        Database.Write(() => Database.Remove(entity));
    }

    public IEnumerable<T> GetAll()
    {
        return Database.All<T>();
    }

    public T? GetById(long id)
    {
        return Database.Find<T>(id);
    }


    /// <summary>
    /// Returns the highest id in the collection, or 0 when it is empty,
    /// so the first generated id is 1.
    /// </summary>
    public long GetLastId()
    {
        // AsEnumerable moves the projection and Max into LINQ to Objects, so every stored object
        // is read to find the maximum.
        return Database.All<T>().AsEnumerable().Select(x => x.Id).DefaultIfEmpty(0).Max();
    }

    public IList<T> GetNextChunk(int chunkSize)
    {
        // Returns only the first chunkSize objects in the collection's enumeration order, or an
        // empty list when there are none, without removing anything. Chunk throws when chunkSize
        // is below 1.
        return (GetAll().Chunk(chunkSize).FirstOrDefault() ?? Array.Empty<T>()).ToList();
    }

    public async Task DeleteOldestAsync(int chunkSize)
    {
        await using var transaction = await Database.BeginWriteAsync();
        // Sorting happens in memory. With ids 5, 2 and 9 and a chunkSize of 2, the objects with
        // ids 2 and 5 are removed.
        var entities = Database.All<T>().AsEnumerable().OrderBy(x => x.Id)
            .Take(chunkSize);

        foreach (var entity in entities)
        {
            Database.Remove(entity);
        }

        await transaction.CommitAsync().ConfigureAwait(false);
    }

    public void DeleteOldest(int chunkSize)
    {
        using var transaction = Database.BeginWrite();
        var entities = Database.All<T>().AsEnumerable().OrderBy(x => x.Id)
            .Take(chunkSize);
        foreach (var entity in entities)
        {
            Database.Remove(entity);
        }

        transaction.Commit();
    }

    public async Task DeleteAllAsync()
    {
        // Removes every object of this type one by one inside a single transaction.
        var items = GetAll();
        await using var transaction = await Database.BeginWriteAsync();
        foreach (var item in items)
        {
            Database.Remove(item);
        }

        await transaction.CommitAsync().ConfigureAwait(false);
    }

    public void DeleteAll()
    {
        var items = GetAll();
        using var transaction = Database.BeginWrite();
        foreach (var item in items)
        {
            Database.Remove(item);
        }

        transaction.Commit();
    }

    public IList<T> GetAllSortedById() => GetAll().OrderBy(x => x.Id).ToList();

    public async Task RemoveDataByIdsAsync(IEnumerable<long> ids)
    {
        await using var transaction = await Database.BeginWriteAsync();
        RemoveEntitiesWithId(ids);

        await transaction.CommitAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Ids with no stored object give null from GetById and are dropped by OfType, so unknown ids
    /// are ignored.
    /// </summary>
    private void RemoveEntitiesWithId(IEnumerable<long> ids)
    {
        foreach (var entity in ids.Select(GetById).OfType<T>())
        {
            Database.Remove(entity);
        }
    }

    public void RemoveDataByIds(IEnumerable<long> ids)
    {
        using var transaction = Database.BeginWrite();
        RemoveEntitiesWithId(ids);

        transaction.Commit();
    }

    /// <summary>
    /// In case where the id is not set, the id is set to the one
    /// following the last id in database
    /// </summary>
    private void SetEntityId(T entity)
    {
        // Zero counts as "not set". Any other value, negative ones included, is kept as given.
        if (entity.Id == 0)
        {
            entity.Id = GetLastId() + 1;
        }
    }
}
