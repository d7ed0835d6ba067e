/*
 * Stores, reads and removes string values under a Setting's description string in Android shared
 * preferences. Without a file name, calls use one encrypted preferences file whose master key and
 * instance are built on first access and then reused. A non-empty file name switches to an
 * unencrypted private preferences file instead. Reads fall back to the raw entry map when a value
 * was not stored as a string.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using AEApplication = Android.App.Application;
using AndroidX.Security.Crypto;
using veldeRen.Application.Contracts;
using veldeRen.Domain.Enums;
using veldeRen.Extensions;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class SafeStoreService : ISafeStoreService
{
    /// <summary>
    /// Name of the encrypted preferences file, kept apart from any file a caller names.
    /// </summary>
    private const string SharedPreferencesFilename = "secret_shared_prefs";

    /// <summary>
    /// Null until the SharedPreferences getter first runs, then holds the encrypted instance for
    /// later calls.
    /// </summary>
    ISharedPreferences _sharedPreferences;

    ISharedPreferences SharedPreferences
    {
        get
        {
            // Returning the cached instance means the master key and encrypted file are set up
            // only once per service instance.
            if (_sharedPreferences is not null)
            {
                return _sharedPreferences;
            }

            // The builder is disposed once the master key is built.
            using (var builder = new MasterKey.Builder(AEApplication.Context, "key_for_shared_pref"))
            {
                var masterKey = builder
                    .SetKeyScheme(MasterKey.KeyScheme.Aes256Gcm)
                    .Build();

                // Key names use deterministic AES-256-SIV, so the same Setting maps to the same
                // stored entry on each lookup; values use AES-256-GCM.
                _sharedPreferences = EncryptedSharedPreferences.Create(
                    AEApplication.Context,
                    SharedPreferencesFilename,
                    masterKey,
                    EncryptedSharedPreferences.PrefKeyEncryptionScheme.Aes256Siv,
                    EncryptedSharedPreferences.PrefValueEncryptionScheme.Aes256Gcm);
            }

            return _sharedPreferences;
        }
    }

    #region ISafeStoreService implementation

    public void SaveValue(
        Setting setting,
        string value,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null,
        string iosKeyChainServiceName = null)
    {
        // A null or empty file name selects the encrypted store; any other name opens a plain
        // private file.
        var editor = string.IsNullOrEmpty(androidPreferencesFileName)
            ? SharedPreferences.Edit()
            : AEApplication.Context.GetSharedPreferences(androidPreferencesFileName, FileCreationMode.Private).Edit();

        editor.PutString(setting.ToDescriptionString(), value);
        // Apply updates memory at once and writes to disk in the background.
        editor.Apply();
    }

    public string GetValue(
        Setting setting,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null,
        string defaultValue = null,
        string iosKeyChainServiceName = null)
    {
        var prefs = string.IsNullOrEmpty(androidPreferencesFileName)
            ? SharedPreferences
            : AEApplication.Context.GetSharedPreferences(androidPreferencesFileName, FileCreationMode.Private);

        // A missing key skips the read and returns defaultValue.
        if (prefs.Contains(setting.ToDescriptionString()))
        {
            try
            {
                // GetString throws when the entry was stored with another type, such as an int.
                return prefs.GetString(setting.ToDescriptionString(), defaultValue);
            }
            catch
            {
                // The raw map still holds such an entry, which is returned in its string form.
                if (prefs.All.TryGetValue(setting.ToDescriptionString(), out var value) && value != null)
                {
                    return value.ToString();
                }
            }
        }

        // Also reached when the fallback finds a null entry.
        return defaultValue;
    }

    public void RemoveValue(
        Setting setting,
        bool iosUserDefaults = false,
        string androidPreferencesFileName = null)
    {
        var editor = string.IsNullOrEmpty(androidPreferencesFileName)
            ? SharedPreferences.Edit()
            : AEApplication.Context.GetSharedPreferences(androidPreferencesFileName, FileCreationMode.Private).Edit();

        // Removing a key that is absent leaves the file unchanged.
        editor.Remove(setting.ToDescriptionString());
        editor.Apply();
    }

    #endregion
}
