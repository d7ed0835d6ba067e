/*
 * Passes Firebase Cloud Messaging calls straight through. The validity check and the device-token
 * fetch return the plugin's own tasks unchanged, so callers await them and see the plugin's errors
 * directly.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Plugin.Firebase.CloudMessaging;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class CloudMessagingService : ICloudMessagingService
{
    private IFirebaseCloudMessaging _firebaseCloudMessaging;

    public CloudMessagingService(IFirebaseCloudMessaging firebaseCloudMessaging)
    {
        _firebaseCloudMessaging = firebaseCloudMessaging;
    }

    public Task CheckIfValidAsync()
    {
        return _firebaseCloudMessaging.CheckIfValidAsync();
    }

    public Task<string> GetTokenAsync()
    {
        return _firebaseCloudMessaging.GetTokenAsync();
    }
}
