/*
 * Declares storage of string values keyed by Setting. Optional arguments target iOS user defaults,
 * an iOS keychain service name or an Android preferences file.
 */
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts;

public interface ISafeStoreService
{
    void SaveValue(
        Setting setting,
        string value,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null,
        string iosKeyChainServiceName = null);

    /// <summary>
    /// defaultValue is the fourth optional parameter, after the Android file name. Callers who pass
    /// it by position must also fill the parameters before it.
    /// </summary>
    string GetValue(
        Setting setting,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null,
        string defaultValue = null,
        string iosKeyChainServiceName = null);

    /// <summary>
    /// Unlike saving and reading, removal takes no keychain service name.
    /// </summary>
    void RemoveValue(
        Setting setting,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null);
}
