/*
 * Deletes all notification history and reports success as true. Any exception from the repository
 * is caught and reported as false instead.
 */
using veldeRen.Application.Contracts.Persistence;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Clear;

public class ClearNotificationHistoryCommandHandler : IRequestHandler<ClearNotificationHistoryCommand, bool>
{
    private readonly INotificationHistoryRepository _notificationHistoryRepository;

    public ClearNotificationHistoryCommandHandler(INotificationHistoryRepository notificationHistoryRepository)
    {
        _notificationHistoryRepository = notificationHistoryRepository;
    }

    public async Task<bool> Handle(ClearNotificationHistoryCommand request, CancellationToken cancellationToken)
    {
        try
        {
            await _notificationHistoryRepository.DeleteAllAsync();
            return true;
        }
        catch (Exception)
        {
            // Because the exception is caught here, the unhandled-exception pipeline step never
            // sees or logs it.
            return false;
        }
    }
}
