/*
 * Contract for local device notifications: create one from text or from a message DTO, optionally
 * repeating (every 3 minutes by default), register a tap handler, and clear the
 * go-back-to-application notifications.
 */
using veldeRen.Application.Models.Notifications;

namespace veldeRen.Application.Contracts.Notifications;

public interface ILocalNotificationsService
{
    Task CreateAsync(string title, string description, bool repeat = false, int repeatIntervalInMinutes = 3);

    Task CreateAsync(ApplicationMessageDto applicationMessageDto);

    void SubscribeOnNotificationTapped(Func<ApplicationMessageDto, Task> tapped);

    void ClearAllGoBackToApplicationNotifications();
}
