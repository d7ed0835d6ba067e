// Stand-in for Prism.Common.ParametersBase (Prism.Core): ordered key/value parameters with typed reads.
using System.Collections;
using System.Globalization;

namespace Prism.Common;

/// <summary>
/// Unlike Prism's ParametersBase, this stub has no query-string constructor and no Count, Keys or
/// GetValues&lt;T&gt;. Duplicate keys are kept, and every read takes the first.
/// </summary>
public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
{
    private readonly List<KeyValuePair<string, object>> _entries = new();

    /// <summary>The value under the key, or null when the key is absent.</summary>
    public object this[string key]
    {
        get
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                {
                    return entry.Value;
                }
            }

            return null;
        }
    }

    public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

    public bool ContainsKey(string key) => _entries.Any(x => string.Equals(x.Key, key, StringComparison.Ordinal));

    /// <summary>The value under the key converted to <typeparamref name="T"/>, or default when absent.</summary>
    public T GetValue<T>(string key)
    {
        foreach (var entry in _entries)
        {
            if (string.Equals(entry.Key, key, StringComparison.Ordinal))
            {
                return (T)Convert(entry.Value, typeof(T));
            }
        }

        return default;
    }

    public bool TryGetValue<T>(string key, out T value)
    {
        foreach (var entry in _entries)
        {
            if (string.Equals(entry.Key, key, StringComparison.Ordinal))
            {
                value = (T)Convert(entry.Value, typeof(T));
                return true;
            }
        }

        value = default;
        return false;
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private static object Convert(object value, Type type)
    {
        if (value is null)
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) is null ? Activator.CreateInstance(type) : null;
        }

        if (type.IsInstanceOfType(value))
        {
            return value;
        }

        var target = Nullable.GetUnderlyingType(type) ?? type;

        if (target.IsEnum)
        {
            return value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, value);
        }

        return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}
