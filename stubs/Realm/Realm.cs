// Stands in for Realm: a database instance. Instances opened on one path share one store.
namespace Realms;

public class Realm : IDisposable
{
    private readonly RealmStore _store;

    private Realm(RealmConfigurationBase config)
    {
        Config = config;
        _store = RealmStore.For(config);
    }

    public RealmConfigurationBase Config { get; }

    public bool IsInTransaction => CurrentTransaction is not null;

    public bool IsClosed { get; private set; }

    internal Transaction CurrentTransaction { get; set; }

    internal RealmStore Store => _store;

    public static Realm GetInstance(RealmConfigurationBase config = null) => new(config ?? new RealmConfiguration());

    public static Task<Realm> GetInstanceAsync(RealmConfigurationBase config = null, CancellationToken cancellationToken = default) =>
        Task.FromResult(GetInstance(config));

    /// <summary>The objects of a class, in the order they were added.</summary>
    public IQueryable<T> All<T>()
        where T : IRealmObject => _store.All<T>().AsQueryable();

    public T Find<T>(long? primaryKey)
        where T : IRealmObject => _store.Find<T>(primaryKey);

    public T Find<T>(string primaryKey)
        where T : IRealmObject => _store.Find<T>(primaryKey);

    /// <summary>Adds an object; with update, one with the same primary key is replaced.</summary>
    public T Add<T>(T obj, bool update = false)
        where T : IRealmObjectBase
    {
        EnsureInTransaction();
        if (obj is RealmObjectBase realmObject)
        {
            realmObject.Realm = this;
        }

        return _store.Add(obj, update);
    }

    public void Remove(IRealmObjectBase obj)
    {
        EnsureInTransaction();
        _store.Remove(obj);
    }

    public void RemoveAll<T>()
        where T : IRealmObject
    {
        EnsureInTransaction();
        _store.RemoveAll(typeof(T));
    }

    public Transaction BeginWrite()
    {
        EnsureNotInTransaction();
        _store.WriteLock.Wait();
        return CurrentTransaction = new Transaction(this);
    }

    public async Task<Transaction> BeginWriteAsync(CancellationToken cancellationToken = default)
    {
        EnsureNotInTransaction();
        await _store.WriteLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        return CurrentTransaction = new Transaction(this);
    }

    public void Write(Action action)
    {
        using var transaction = BeginWrite();
        action();
        transaction.Commit();
    }

    public async Task WriteAsync(Action action, CancellationToken cancellationToken = default)
    {
        using var transaction = await BeginWriteAsync(cancellationToken).ConfigureAwait(false);
        action();
        await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
    }

    public void Dispose()
    {
        CurrentTransaction?.Dispose();
        // Only rolls back an open transaction and marks the instance closed. Later reads and
        // writes through it still work, and the shared store stays open for other instances on the
        // same path. In Realm, using a disposed instance throws.
        IsClosed = true;
    }

    private void EnsureInTransaction()
    {
        if (!IsInTransaction)
        {
            throw new InvalidOperationException("Cannot modify managed objects outside a write transaction.");
        }
    }

    private void EnsureNotInTransaction()
    {
        if (IsInTransaction)
        {
            throw new InvalidOperationException("The Realm is already in a write transaction.");
        }
    }
}

/// <summary>A write transaction: Commit keeps the changes in the file, disposing without Commit undoes them.</summary>
public class Transaction : IDisposable, IAsyncDisposable
{
    private readonly object _snapshot;
    private Realm _realm;

    internal Transaction(Realm realm)
    {
        _realm = realm;
        _snapshot = realm.Store.Snapshot();
    }

    public void Commit()
    {
        var realm = Finish();
        try
        {
            realm.Store.Save();
        }
        finally
        {
            realm.Store.WriteLock.Release();
        }
    }

    public Task CommitAsync(CancellationToken cancellationToken = default)
    {
        Commit();
        return Task.CompletedTask;
    }

    public void Rollback()
    {
        var realm = Finish();
        realm.Store.Restore(_snapshot);
        realm.Store.WriteLock.Release();
    }

    public void Dispose()
    {
        if (_realm is not null)
        {
            Rollback();
        }
    }

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }

    private Realm Finish()
    {
        var realm = _realm ?? throw new InvalidOperationException("The transaction has already been committed or rolled back.");
        _realm = null;
        realm.CurrentTransaction = null;
        return realm;
    }
}
