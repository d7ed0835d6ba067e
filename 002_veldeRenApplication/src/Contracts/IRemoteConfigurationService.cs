using Newtonsoft.Json.Linq;

namespace veldeRen.Application.Contracts;

/// <summary>
/// Loads a named remote configuration, then reads string, nullable int, nullable bool or typed
/// object values by key or path. It can also refetch the configuration as a Json.NET JObject.
/// </summary>
public interface IRemoteConfigurationService
{
    Task SetupAsync(string configurationName);
    Task<string> GetStringValueAsync(string key);
    Task<string> GetStringValueAsync(params string[] path);
    Task<T> GetObjectValueAsync<T>(params string[] path);
    Task<int?> GetIntValueAsync(string key);
    Task<bool?> GetBoolValueAsync(string key);
    Task<JObject> GetRefreshedConfigAsync(string configurationName = null);
}
