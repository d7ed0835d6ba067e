/*
 * Looks up a single notification history record by its API message id through MediatR and returns
 * it as a DTO. The handler queries the repository synchronously, maps a found entity with
 * AutoMapper and returns a completed task. The task's result is null when nothing matched, so
 * callers must check for null.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.NotificationHistory.Queries.GetByApiMessageId
{
    [ExcludeFromCodeCoverage]
    public class GetNotificationHistoryByApiMessageIdQuery : IRequest<NotificationHistoryDto>
    {
        /// <summary>
        /// The id is stored as given, with no null or empty check, so it reaches the repository
        /// unchanged.
        /// </summary>
        public GetNotificationHistoryByApiMessageIdQuery(string apiMessageId) => ApiMessageId = apiMessageId;

        public string ApiMessageId { get; set; }
    }

    internal sealed class GetNotificationHistoryByApiMessageIdQueryHandler : IRequestHandler<
        GetNotificationHistoryByApiMessageIdQuery, NotificationHistoryDto>
    {
        private readonly INotificationHistoryRepository _notificationHistoryRepository;
        private readonly IMapper _mapper;

        public GetNotificationHistoryByApiMessageIdQueryHandler(IMapper mapper,
                                                                INotificationHistoryRepository notificationHistoryRepository)
        {
            _mapper = mapper;
            _notificationHistoryRepository = notificationHistoryRepository;
        }

        public Task<NotificationHistoryDto> Handle(GetNotificationHistoryByApiMessageIdQuery request,
                                                   CancellationToken cancellationToken)
        {
            var notificationHistory = _notificationHistoryRepository.GetByApiMessageId(request.ApiMessageId);

            // Only a found entity is mapped; a miss returns null explicitly instead of passing
            // null into the mapper.
            return Task.FromResult(notificationHistory is not null
                                       ? _mapper.Map<NotificationHistoryDto>(notificationHistory)
                                       : null);
        }
    }
}
