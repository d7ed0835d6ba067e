/*
 * Returns the device's current Firebase Cloud Messaging token through the cross-platform plugin.
 */
using veldeRen.Application.Contracts;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class FirebaseMessagingService : IRemoteMessagingService
{
    public async Task<string> GetTokenAsync()
    {
        return await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
    }
}
