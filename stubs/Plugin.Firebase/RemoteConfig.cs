// Stand-in for Plugin.Firebase.RemoteConfig: parameters fetched from the console (a JSON file,
// see FirebaseConsole) and activated. A parameter's value is returned as a string: JSON text for
// an object, the text itself for a string. Fetch fails when the file is missing or not JSON.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Plugin.Firebase.RemoteConfig;

using Plugin.Firebase.Core;

public sealed class RemoteConfigSettings
{
    public RemoteConfigSettings(TimeSpan minimumFetchInterval)
    {
        MinimumFetchInterval = minimumFetchInterval;
    }

    /// <summary>A fetch sooner than this after the last one keeps the fetched values.</summary>
    public TimeSpan MinimumFetchInterval { get; }
}

public interface IFirebaseRemoteConfig
{
    Task SetRemoteConfigSettingsAsync(RemoteConfigSettings settings);

    Task FetchAndActivateAsync();

    /// <summary>The active value of the parameter; empty when it has none.</summary>
    string GetString(string key);
}

public static class CrossFirebaseRemoteConfig
{
    private static readonly Lazy<IFirebaseRemoteConfig> Implementation = new(() => new FirebaseRemoteConfigImplementation());

    public static IFirebaseRemoteConfig Current => Implementation.Value;
}

internal sealed class FirebaseRemoteConfigImplementation : IFirebaseRemoteConfig
{
    private static readonly TimeSpan DefaultMinimumFetchInterval = TimeSpan.FromHours(12);

    private readonly object _lock = new();
    private RemoteConfigSettings _settings = new(DefaultMinimumFetchInterval);
    private Dictionary<string, string> _fetched;
    private DateTime _lastFetch = DateTime.MinValue;
    private Dictionary<string, string> _active = new();

    public Task SetRemoteConfigSettingsAsync(RemoteConfigSettings settings)
    {
        ArgumentNullException.ThrowIfNull(settings);

        lock (_lock)
        {
            _settings = settings;
        }

        return Task.CompletedTask;
    }

    public async Task FetchAndActivateAsync()
    {
        bool fetchDue;

        lock (_lock)
        {
            fetchDue = _fetched is null || DateTime.UtcNow - _lastFetch >= _settings.MinimumFetchInterval;
        }

        if (fetchDue)
        {
            var fetched = await FetchAsync();

            lock (_lock)
            {
                _fetched = fetched;
                _lastFetch = DateTime.UtcNow;
            }
        }

        lock (_lock)
        {
            _active = _fetched;
        }
    }

    public string GetString(string key)
    {
        lock (_lock)
        {
            return key is not null && _active.TryGetValue(key, out var value) ? value : string.Empty;
        }
    }

    private static async Task<Dictionary<string, string>> FetchAsync()
    {
        var path = FirebaseConsole.RemoteConfigPath;

        if (!File.Exists(path))
        {
            throw new InvalidOperationException($"Remote config fetch failed: no console file at '{path}'.");
        }

        var root = JsonNode.Parse(await File.ReadAllTextAsync(path), documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }) as JsonObject
                   ?? throw new InvalidOperationException($"Remote config fetch failed: '{path}' holds no JSON object.");

        return root.ToDictionary(
            parameter => parameter.Key,
            parameter => parameter.Value is JsonValue value && value.GetValueKind() == JsonValueKind.String
                ? value.GetValue<string>()
                : parameter.Value?.ToJsonString() ?? string.Empty);
    }
}
