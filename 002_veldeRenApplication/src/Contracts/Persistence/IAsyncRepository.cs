/*
 * Generic repository contract for IEntity types on a Realm database. It offers synchronous and
 * async add, delete, bulk delete and id-based reads, and exposes the Realm configuration. Entity
 * ids are long values.
 */
using veldeRen.Domain.Base;
using Realms;

namespace veldeRen.Application.Contracts.Persistence;

public interface IAsyncRepository<T> where T : IEntity
{
    RealmConfigurationBase DatabaseConfiguration { get; }

    T Add(T entity);

    void AddMany(IEnumerable<T> entities);

    Task<T> AddAsync(T entity);

    Task DeleteAsync(T entity);

    void Delete(T entity);

    IEnumerable<T> GetAll();

    T GetById(long id);

    long GetLastId();

    /// <summary>
    /// GetNextChunk, DeleteOldest and DeleteOldestAsync take the number of records to handle as the
    /// chunk size.
    /// </summary>
    IList<T> GetNextChunk(int chunkSize);

    Task DeleteOldestAsync(int chunkSize);

    void DeleteOldest(int chunkSize);

    Task DeleteAllAsync();

    void DeleteAll();

    IList<T> GetAllSortedById();

    /// <summary>
    /// Removal by ids comes in async and synchronous forms over any sequence of long ids.
    /// </summary>
    Task RemoveDataByIdsAsync(IEnumerable<long> ids);

    void RemoveDataByIds(IEnumerable<long> ids);
}
