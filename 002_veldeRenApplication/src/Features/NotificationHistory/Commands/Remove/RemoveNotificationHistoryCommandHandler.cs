/*
 * Removes notification history entries through one repository method that takes a collection of
 * ids.
 */
using veldeRen.Application.Contracts.Persistence;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Remove;

internal sealed class RemoveNotificationHistoryCommandHandler : IRequestHandler<RemoveNotificationHistoryCommand>
{
    private readonly INotificationHistoryRepository _notificationHistoryRepository;

    public RemoveNotificationHistoryCommandHandler(INotificationHistoryRepository notificationHistoryRepository)
    {
        _notificationHistoryRepository = notificationHistoryRepository;
    }

    public async Task Handle(RemoveNotificationHistoryCommand request, CancellationToken cancellationToken)
    {
        // A single Id takes precedence. It is wrapped in a one-element collection so both paths
        // use the same repository method. When neither property is set, nothing is called and no
        // error is raised.
        if (request.Id.HasValue)
        {
            await _notificationHistoryRepository.RemoveDataByIdsAsync([request.Id.Value]);
        }
        else if (request.Ids != null)
        {
            // An empty list is still passed through to the repository unchanged.
            await _notificationHistoryRepository.RemoveDataByIdsAsync(request.Ids);
        }
    }
}
