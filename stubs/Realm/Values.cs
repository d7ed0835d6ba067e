// Stands in for Realm: RealmValue and the small value types the stored classes use.
using System.Reflection;

namespace Realms;

/// <summary>
/// Realm's own RealmValueType also has members such as Decimal128, ObjectId, Guid, List and
/// Dictionary; this stub's enum stops at Object.
/// </summary>
public enum RealmValueType
{
    Null,
    Int,
    Bool,
    String,
    Data,
    Date,
    Float,
    Double,
    Object,
}

/// <summary>
/// Realm's IndexType also has FullText; this stub offers only None and General.
/// </summary>
public enum IndexType
{
    None,
    General,
}

/// <summary>A value of any of the types a stored property can hold.</summary>
public readonly struct RealmValue : IEquatable<RealmValue>
{
    private readonly object _value;

    private RealmValue(RealmValueType type, object value)
    {
        Type = type;
        _value = value;
    }

    public static RealmValue Null => default;

    public RealmValueType Type { get; }

    public static RealmValue Object(IRealmObjectBase value) => value is null ? Null : new RealmValue(RealmValueType.Object, value);

    public T AsRealmObject<T>() where T : IRealmObjectBase => (T)_value;

    /// <summary>The value as a plain .NET object (null for Null).</summary>
    public object AsAny() => _value;

    internal static RealmValue FromObject(object value) => value switch
    {
        null => Null,
        RealmValue v => v,
        string s => s,
        bool b => b,
        int i => i,
        long l => l,
        short s => (long)s,
        byte b => (long)b,
        double d => d,
        float f => new RealmValue(RealmValueType.Float, f),
        DateTimeOffset d => d,
        DateTime d => (DateTimeOffset)d,
        byte[] data => new RealmValue(RealmValueType.Data, data),
        IRealmObjectBase o => Object(o),
        Enum e => Convert.ToInt64(e),
        _ => throw new NotSupportedException($"{value.GetType()} cannot be stored in a RealmValue."),
    };

    /// <summary>
    /// Realm's RealmValue also converts from decimal, Guid and ObjectId; this stub has no such
    /// conversions, and FromObject throws NotSupportedException for those types instead.
    /// </summary>
    public static implicit operator RealmValue(string value) => value is null ? Null : new RealmValue(RealmValueType.String, value);
    public static implicit operator RealmValue(bool value) => new(RealmValueType.Bool, value);
    public static implicit operator RealmValue(bool? value) => value.HasValue ? value.Value : Null;
    public static implicit operator RealmValue(int value) => new(RealmValueType.Int, (long)value);
    public static implicit operator RealmValue(int? value) => value.HasValue ? value.Value : Null;
    public static implicit operator RealmValue(long value) => new(RealmValueType.Int, value);
    public static implicit operator RealmValue(long? value) => value.HasValue ? value.Value : Null;
    public static implicit operator RealmValue(double value) => new(RealmValueType.Double, value);
    public static implicit operator RealmValue(double? value) => value.HasValue ? value.Value : Null;
    public static implicit operator RealmValue(DateTimeOffset value) => new(RealmValueType.Date, value);
    public static implicit operator RealmValue(DateTimeOffset? value) => value.HasValue ? value.Value : Null;
    public static implicit operator RealmValue(byte[] value) => value is null ? Null : new RealmValue(RealmValueType.Data, value);
    public static implicit operator RealmValue(RealmObjectBase value) => Object(value);

    public static explicit operator string(RealmValue value) => (string)value._value;
    public static explicit operator bool(RealmValue value) => (bool)value._value;
    public static explicit operator bool?(RealmValue value) => value.Type == RealmValueType.Null ? null : (bool)value._value;
    public static explicit operator int(RealmValue value) => checked((int)Convert.ToInt64(value._value));
    public static explicit operator int?(RealmValue value) => value.Type == RealmValueType.Null ? null : (int)value;
    public static explicit operator long(RealmValue value) => Convert.ToInt64(value._value);
    public static explicit operator long?(RealmValue value) => value.Type == RealmValueType.Null ? null : (long)value;
    public static explicit operator double(RealmValue value) => Convert.ToDouble(value._value);
    public static explicit operator double?(RealmValue value) => value.Type == RealmValueType.Null ? null : (double)value;
    public static explicit operator DateTimeOffset(RealmValue value) => (DateTimeOffset)value._value;
    public static explicit operator DateTimeOffset?(RealmValue value) => value.Type == RealmValueType.Null ? null : (DateTimeOffset)value._value;
    public static explicit operator byte[](RealmValue value) => (byte[])value._value;
    public static explicit operator RealmObjectBase(RealmValue value) => (RealmObjectBase)value._value;

    public bool Equals(RealmValue other) => Type == other.Type && Equals(_value, other._value);

    public override bool Equals(object obj) => obj is RealmValue other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(Type, _value);

    public override string ToString() => _value?.ToString() ?? "<null>";
}

/// <summary>An argument of a string query.</summary>
public readonly struct QueryArgument
{
    private QueryArgument(RealmValue value) => Value = value;

    public RealmValue Value { get; }

    public static implicit operator QueryArgument(RealmValue value) => new(value);
}

/// <summary>Dynamic access to an object's properties by name.</summary>
public class DynamicObjectApi
{
    private readonly IRealmObjectBase _obj;

    internal DynamicObjectApi(IRealmObjectBase obj) => _obj = obj;

    public T Get<T>(string propertyName) => (T)StoredProperties.Find(_obj.GetType(), propertyName).GetValue(_obj);

    public void Set(string propertyName, RealmValue value) =>
        StoredProperties.Find(_obj.GetType(), propertyName).SetValue(_obj, value.AsAny());
}

/// <summary>Stands for an object that was deleted; equal to objects that are no longer valid.</summary>
public sealed class InvalidObject
{
}

public static class CollectionExtensions
{
    /// <summary>Copies the items of an unmanaged list into the list of the stored object.</summary>
    public static void PopulateCollection<T>(ICollection<T> source, ICollection<T> target, bool update, bool skipDefaults)
    {
        if (source is null || ReferenceEquals(source, target))
        {
            return;
        }

        foreach (var item in source)
        {
            target.Add(item);
        }
    }
}
