/*
 * Contract for notification message handling: process status messages through delegates the caller
 * supplies, save and confirm a message, or save one from localization keys.
 */
using veldeRen.Application.Models.Notifications;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Messages;

namespace veldeRen.Application.Contracts.Notifications;

public interface INotificationsService
{
    /// <summary>
    /// The fetch delegate maps a list of strings to messages, and the confirm delegate takes one
    /// string. Each gets a CancellationToken, so the caller controls how messages are fetched and
    /// confirmed.
    /// </summary>
    Task HandleStatusMessagesAsync(
        Func<IList<string>, CancellationToken, Task<IList<ApplicationMessage>>> getMessagesAsync,
        Func<string, CancellationToken, Task> confirmMessageAsync);

    Task SaveAndConfirmMessageAsync(ApplicationMessageDto message);

    /// <summary>
    /// confirmed defaults to false, so a message is saved unconfirmed unless the caller says
    /// otherwise.
    /// </summary>
    Task SaveMessageAsync(
        string localizedTitleKey,
        string localizedDescriptionKey,
        NotificationType notificationType,
        bool confirmed = false);
}
