// Stands in for Realm: which properties of a class are stored, under which names, and its primary key.
using System.Collections.Concurrent;
using System.Reflection;

namespace Realms;

internal static class StoredProperties
{
    private static readonly ConcurrentDictionary<Type, IReadOnlyList<PropertyInfo>> Cache = new();

    /// <summary>Public read/write properties of plain value types, not [Ignored].</summary>
    public static IReadOnlyList<PropertyInfo> Of(Type type) => Cache.GetOrAdd(type, t => t
        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.CanRead && p.GetSetMethod() is not null && p.GetIndexParameters().Length == 0)
        .Where(p => p.GetCustomAttribute<IgnoredAttribute>() is null && IsPlain(p.PropertyType))
        .ToArray());

    public static string StoredName(PropertyInfo property) => property.GetCustomAttribute<MapToAttribute>()?.Mapping ?? property.Name;

    public static string TableName(Type type) => type.GetCustomAttribute<MapToAttribute>(false)?.Mapping ?? type.Name;

    public static PropertyInfo Find(Type type, string name) =>
        Of(type).FirstOrDefault(p => StoredName(p) == name || p.Name == name)
        ?? throw new MissingMemberException($"{type.Name} has no stored property {name}.");

    /// <summary>The [PrimaryKey] property, declared on the class or on one of its interfaces.</summary>
    public static PropertyInfo PrimaryKey(Type type)
    {
        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.GetCustomAttribute<PrimaryKeyAttribute>() is not null
                || type.GetInterfaces().Any(i => i.GetProperty(property.Name)?.GetCustomAttribute<PrimaryKeyAttribute>() is not null))
            {
                return property;
            }
        }

        return null;
    }

    private static bool IsPlain(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
            || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(byte[]);
    }
}
