/*
 * Checks and requests notification permission through the LocalNotification plugin's shared
 * notification center.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Notifications;
using Plugin.LocalNotification;

namespace veldeRen.Services
{
    [ExcludeFromCodeCoverage]
    public class NotificationsPermissionsService : INotificationsPermissionsService
    {
        /// <summary>
        /// The request is made only when notifications are off. The state is read again afterwards,
        /// so the result reflects what the user chose.
        /// </summary>
        public async Task<bool> RequestNotificationsPermissions()
        {
            var enabled = await AreEnabledAsync();

            if (enabled)
            {
                return true;
            }

            await LocalNotificationCenter.Current.RequestNotificationPermission(new NotificationPermission());

            return await AreEnabledAsync();
        }

        public async Task<bool> AreEnabledAsync()
        {
            return await LocalNotificationCenter.Current.AreNotificationsEnabled(new NotificationPermission());
        }
    }
}
