/*
 * Contract for asking the user for notification permission and for checking whether notifications
 * are enabled. Both return a bool asynchronously.
 */
namespace veldeRen.Application.Contracts.Notifications;

public interface INotificationsPermissionsService
{
    Task<bool> RequestNotificationsPermissions();

    Task<bool> AreEnabledAsync();
}
