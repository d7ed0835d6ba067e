/*
 * Forwards the command's API message id to ConfirmAsync on the notification history repository and
 * returns no value.
 */
using veldeRen.Application.Contracts.Persistence;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Confirm;

public class ConfirmNotificationHistoryCommandHandler : IRequestHandler<ConfirmNotificationHistoryCommand>
{
    private readonly INotificationHistoryRepository _notificationHistoryRepository;

    public ConfirmNotificationHistoryCommandHandler(INotificationHistoryRepository notificationHistoryRepository)
    {
        _notificationHistoryRepository = notificationHistoryRepository;
    }

    public async Task Handle(ConfirmNotificationHistoryCommand request, CancellationToken cancellationToken)
    {
        // The null-conditional means a null command sends a null id to the repository instead of
        // throwing here.
        await _notificationHistoryRepository.ConfirmAsync(request?.ApiMessageId);
    }
}
