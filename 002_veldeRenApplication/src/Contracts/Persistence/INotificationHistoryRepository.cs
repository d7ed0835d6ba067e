/*
 * Repository for notification history that adds lookup and confirmation by the API message id
 * string.
 */
using veldeRen.Domain.Entities;

namespace veldeRen.Application.Contracts.Persistence;

public interface INotificationHistoryRepository : IAsyncRepository<NotificationHistory>
{
    NotificationHistory GetByApiMessageId(string apiMessageId);

    Task ConfirmAsync(string apiMessageId);
}
