using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;
using veldeRen.Application.Contracts;
using veldeRen.Domain.Exceptions;
using Plugin.Firebase.RemoteConfig;

namespace veldeRen.Services;

/// <summary>
///     Firebase remote configuration service.
/// </summary>
[ExcludeFromCodeCoverage]
public class RemoteConfigurationService : IRemoteConfigurationService
{
    private readonly IFirebaseRemoteConfig _firebaseRemoteConfig;
    private string? _configurationName;

    /// <summary>
    ///     Initializes new instance of the <see cref="RemoteConfigurationService" />.
    /// </summary>
    public RemoteConfigurationService(IFirebaseRemoteConfig firebaseRemoteConfig)
    {
        _firebaseRemoteConfig = firebaseRemoteConfig;
    }

    /// <summary>
    ///     Setup of the service.
    /// </summary>
    /// <param name="configurationName">Configuration name for requesting config.</param>
    public async Task SetupAsync(string configurationName)
    {
        // A zero fetch interval disables client caching, so every fetch-and-activate call goes to
        // the server.
        await _firebaseRemoteConfig.SetRemoteConfigSettingsAsync(new RemoteConfigSettings(TimeSpan.Zero));

        _configurationName = configurationName;
    }

    /// <summary>
    ///     Method which allows to asynchronously fetch the remote configuration stored in the Firebase project.
    /// </summary>
    /// <returns><see cref="JObject" /> containing the remote configuration from the Firebase project.</returns>
    public async Task<JObject> GetRefreshedConfigAsync(string? configurationName = null)
    {
        // Every read triggers a network fetch before parsing; there is no cached JObject.
        await _firebaseRemoteConfig.FetchAndActivateAsync();

        // A blank argument falls back to the name stored by SetupAsync, which is null before
        // setup.
        string remoteConfig = string.IsNullOrWhiteSpace(configurationName)
            ? _firebaseRemoteConfig.GetString(_configurationName)
            : _firebaseRemoteConfig.GetString(configurationName);

        // Throws when the stored value is not valid JSON; public getters below catch this.
        return JObject.Parse(remoteConfig);
    }

    /// <summary>
    ///     Method which allows to get the string value from the remote configuration JSON found on the path.
    /// </summary>.
    /// <param name="path">Path to the string value from the JSON config..</param>
    /// <returns>
    ///     Task of type string (JSON config value based on the specified path) -
    ///     in case of failure returns <see cref="string.Empty"></see>
    /// </returns>
    public async Task<string> GetStringValueAsync([NotNull] params string[] path)
    {
        try
        {
            // A missing path yields null, and the null dereference is caught, so absent keys
            // return an empty string just like failures.
            return (await GetJTokenByPath(path))!.ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    ///     Method which allows to get the C# object from the remote configuration JSON found on the path.
    /// </summary>.
    /// <param name="path">Path to the object from the JSON config.</param>
    /// <typeparam name="T"></typeparam>
    /// <returns>Task of type T (JSON config object serialized based on the specified path) - in case of failure returns <see langword="default" /></returns>
    public async Task<T?> GetObjectValueAsync<T>([NotNull] params string[] path)
    {
        try
        {
            JToken? objectValue = await GetJTokenByPath(path);

            // Missing path returns default; a type mismatch throws and is also turned into
            // default.
            return objectValue is not null ? objectValue.ToObject<T>() : default;
        }
        catch (Exception)
        {
            return default;
        }
    }

    /// <summary>
    ///     Method which allows to get the string value from the remote configuration JSON.
    /// </summary>.
    /// <param name="key">Key to the value.</param>
    /// <returns>
    ///     Task of type string (JSON config value based on the specified path) -
    ///     in case of failure returns <see cref="string.Empty"></see>
    /// </returns>
    public async Task<string?> GetStringValueAsync(string key)
    {
        // The setup check sits outside the try, so this exception reaches the caller instead of
        // being swallowed.
        if (string.IsNullOrWhiteSpace(_configurationName))
        {
            throw new RemoteConfigurationDoesNotSetException();
        }

        try
        {
            JObject refreshedConfig = await GetRefreshedConfigAsync();

            // A missing key returns null while any fetch or parse failure returns an empty string,
            // so callers can tell the two apart.
            return refreshedConfig.TryGetValue(key, out JToken? valueToken) ? valueToken.ToString() : null;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    ///     Method which allows to get the int value from the remote configuration JSON.
    /// </summary>.
    /// <param name="key">Key to the value.</param>
    /// <returns>
    ///     Task of type int (JSON config value based on the specified path) -
    ///     in case of failure returns <see langword="null" />
    /// </returns>
    public async Task<int?> GetIntValueAsync(string key)
    {
        if (string.IsNullOrWhiteSpace(_configurationName))
        {
            throw new RemoteConfigurationDoesNotSetException();
        }

        try
        {
            JObject refreshedConfig = await GetRefreshedConfigAsync();

            // Conversion failures such as a non-numeric value are caught and reported as null, the
            // same as a missing key.
            return refreshedConfig.TryGetValue(key, out JToken? valueToken) ? valueToken.ToObject<int>() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    ///     Method which allows to get the bool value from the remote configuration JSON.
    /// </summary>.
    /// <param name="key">Key to the value.</param>
    /// <returns>
    ///     Task of type bool (JSON config value based on the specified path) -
    ///     in case of failure returns <see langword="null" />
    /// </returns>
    public async Task<bool?> GetBoolValueAsync(string key)
    {
        if (string.IsNullOrWhiteSpace(_configurationName))
        {
            throw new RemoteConfigurationDoesNotSetException();
        }

        try
        {
            JObject refreshedConfig = await GetRefreshedConfigAsync();

            return refreshedConfig.TryGetValue(key, out JToken? valueToken) ? valueToken.ToObject<bool>() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    ///     Based on the provided path return JSON token value.
    /// </summary>
    /// <param name="path">Path at which a value should be read</param>
    /// <returns>JToken if exist, otherwise null</returns>
    private async Task<JToken?> GetJTokenByPath(string[] path)
    {
        JToken refreshedConfig = await GetRefreshedConfigAsync();

        if (path.Length == 0)
        {
            return refreshedConfig;
        }

        // Walks nested keys in order, for example ["a","b"] reads config["a"]["b"]; a missing
        // level yields null for the rest of the path.
        return path.Aggregate<string, JToken?>(refreshedConfig,
            (current1, key) => current1?[key]);
    }
}
