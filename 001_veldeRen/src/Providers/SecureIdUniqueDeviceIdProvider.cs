/*
 * Returns the Settings.Secure ANDROID_ID value through the app's content resolver.
 */
using Android.Provider;

namespace veldeRen.Providers;

public class SecureIdUniqueDeviceIdProvider
{
    public string GenerateUniqueDeviceId()
    {
        return Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, 
            Settings.Secure.AndroidId);
    }
}
