/*
 * Exposes a parameterless MediatR request that returns every notification history record as DTOs,
 * in the order the repository's GetAllSortedById yields them. The handler reads from the
 * repository synchronously, maps the whole list with AutoMapper and wraps it in an already
 * completed task.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.NotificationHistory.Queries.GetAllSorted
{
    /// <summary>
    /// Carries no data; sending it is enough to ask for the full sorted list.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GetAllNotificationHistorySortedQuery : IRequest<List<NotificationHistoryDto>>
    {
    }

    internal sealed class GetAllNotificationHistorySortedQueryHandler : IRequestHandler<
        GetAllNotificationHistorySortedQuery, List<NotificationHistoryDto>>
    {
        private readonly INotificationHistoryRepository _notificationHistoryRepository;
        private readonly IMapper _mapper;

        public GetAllNotificationHistorySortedQueryHandler(IMapper mapper,
                                                           INotificationHistoryRepository notificationHistoryRepository)
        {
            _mapper = mapper;
            _notificationHistoryRepository = notificationHistoryRepository;
        }

        /// <summary>
        /// The cancellation token is never consulted, because all work finishes before the task is
        /// created.
        /// </summary>
        public Task<List<NotificationHistoryDto>> Handle(GetAllNotificationHistorySortedQuery request,
                                                         CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<List<NotificationHistoryDto>>(_notificationHistoryRepository
                                                                        .GetAllSortedById()));
    }
}
