// Stands in for Realm: the data of one database file, shared by every Realm instance opened on its path.
// Objects are kept as the instances that were added; each commit writes the stored properties of all of them
// as JSON to the file, and the first instance opened on a path reads the file back.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Realms;

internal sealed class RealmStore
{
    private static readonly ConcurrentDictionary<string, RealmStore> Stores = new();

    private readonly object _gate = new();
    private readonly string _path;
    // Rows of each table, in insertion order: the added instance, or the JSON read from the file until the type is asked for.
    private Dictionary<string, List<object>> _tables = new();
    private ulong _schemaVersion;

    private RealmStore(RealmConfigurationBase config)
    {
        // Only the path and schema version are taken from the configuration, and the file is plain
        // JSON. EncryptionKey and Schema are not used, whereas Realm encrypts the file with a
        // given key.
        _path = config.DatabasePath;
        _schemaVersion = config.SchemaVersion;
        if (File.Exists(_path))
        {
            var root = JsonNode.Parse(File.ReadAllText(_path))!.AsObject();
            // A configured version lower than the file's is silently raised to it, whereas Realm
            // refuses to open a file with a schema version lower than the one it was written with.
            _schemaVersion = Math.Max(_schemaVersion, root["schemaVersion"]!.GetValue<ulong>());
            foreach (var (table, rows) in root["tables"]!.AsObject())
            {
                _tables[table] = rows!.AsArray().Select(r => (object)r!.DeepClone()).ToList();
            }
        }
    }

    public SemaphoreSlim WriteLock { get; } = new(1, 1);

    public static RealmStore For(RealmConfigurationBase config) => Stores.GetOrAdd(config.DatabasePath, _ => new RealmStore(config));

    public List<T> All<T>()
    {
        lock (_gate)
        {
            return Rows(typeof(T)).Cast<T>().ToList();
        }
    }

    public T Find<T>(object primaryKey)
    {
        var key = StoredProperties.PrimaryKey(typeof(T))
                  ?? throw new ArgumentException($"{typeof(T).Name} does not have a primary key.");
        lock (_gate)
        {
            return Rows(typeof(T)).Cast<T>().FirstOrDefault(o => SameKey(key.GetValue(o), primaryKey));
        }
    }

    public T Add<T>(T obj, bool update)
    {
        var key = StoredProperties.PrimaryKey(obj.GetType());
        lock (_gate)
        {
            var rows = Rows(obj.GetType());
            if (rows.Contains(obj))
            {
                return obj;
            }

            var index = key is null ? -1 : rows.FindIndex(o => SameKey(key.GetValue(o), key.GetValue(obj)));
            if (index < 0)
            {
                rows.Add(obj);
            }
            else if (update)
            {
                rows[index] = obj;
            }
            else
            {
                // Realm throws RealmDuplicatePrimaryKeyValueException here, while this stub throws
                // InvalidOperationException.
                throw new InvalidOperationException($"A {obj.GetType().Name} with primary key {key.GetValue(obj)} already exists.");
            }

            return obj;
        }
    }

    public void Remove(object obj)
    {
        lock (_gate)
        {
            if (!_tables.TryGetValue(StoredProperties.TableName(obj.GetType()), out var rows) || !rows.Remove(obj))
            {
                throw new ArgumentException("Object is not managed by Realm, so it cannot be removed.", nameof(obj));
            }
        }
    }

    public void RemoveAll(Type type)
    {
        lock (_gate)
        {
            _tables.Remove(StoredProperties.TableName(type));
        }
    }

    /// <summary>The tables and the stored values of every object, for a rollback.</summary>
    public object Snapshot()
    {
        lock (_gate)
        {
            var tables = _tables.ToDictionary(t => t.Key, t => t.Value.ToList());
            var values = tables.Values.SelectMany(r => r).Where(o => o is not JsonNode)
                .ToDictionary(o => o, o => StoredProperties.Of(o.GetType()).Select(p => p.GetValue(o)).ToArray(), ReferenceEqualityComparer.Instance);
            return (tables, values);
        }
    }

    public void Restore(object snapshot)
    {
        var (tables, values) = ((Dictionary<string, List<object>>, Dictionary<object, object[]>))snapshot;
        lock (_gate)
        {
            _tables = tables;
            foreach (var (obj, objValues) in values)
            {
                var properties = StoredProperties.Of(obj.GetType());
                for (var i = 0; i < properties.Count; i++)
                {
                    properties[i].SetValue(obj, objValues[i]);
                }
            }
        }
    }

    /// <summary>Writes every table to the file.</summary>
    public void Save()
    {
        string json;
        lock (_gate)
        {
            var tables = new JsonObject();
            foreach (var (table, rows) in _tables)
            {
                tables[table] = new JsonArray(rows.Select(ToJson).ToArray());
            }

            json = new JsonObject { ["schemaVersion"] = _schemaVersion, ["tables"] = tables }.ToJsonString();
        }

        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
        var temporary = _path + ".tmp";
        File.WriteAllText(temporary, json);
        File.Move(temporary, _path, overwrite: true);
    }

    private List<object> Rows(Type type)
    {
        var table = StoredProperties.TableName(type);
        if (!_tables.TryGetValue(table, out var rows))
        {
            _tables[table] = rows = new List<object>();
        }

        for (var i = 0; i < rows.Count; i++)
        {
            if (rows[i] is JsonObject json)
            {
                rows[i] = FromJson(type, json);
            }
        }

        return rows;
    }

    private static JsonNode ToJson(object row)
    {
        if (row is JsonNode json)
        {
            return json.DeepClone();
        }

        var result = new JsonObject();
        foreach (var property in StoredProperties.Of(row.GetType()))
        {
            result[StoredProperties.StoredName(property)] = JsonSerializer.SerializeToNode(property.GetValue(row), property.PropertyType);
        }

        return result;
    }

    private static object FromJson(Type type, JsonObject json)
    {
        var obj = Activator.CreateInstance(type, nonPublic: true)!;
        foreach (var property in StoredProperties.Of(type))
        {
            if (json.TryGetPropertyValue(StoredProperties.StoredName(property), out var value))
            {
                property.SetValue(obj, value.Deserialize(property.PropertyType));
            }
        }

        return obj;
    }

    private static bool SameKey(object a, object b) =>
        a is IConvertible && b is IConvertible && a is not string && b is not string
            ? Convert.ToInt64(a) == Convert.ToInt64(b)
            : Equals(a, b);
}
