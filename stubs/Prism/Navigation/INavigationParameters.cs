// Stand-in for Prism.Navigation.INavigationParameters (Prism.Core): what a view model reads on navigation.
namespace Prism.Navigation;

public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
{
    /// <summary>The value under the key, or null when the key is absent.</summary>
    object this[string key] { get; }

    void Add(string key, object value);

    bool ContainsKey(string key);

    T GetValue<T>(string key);

    bool TryGetValue<T>(string key, out T value);
}
