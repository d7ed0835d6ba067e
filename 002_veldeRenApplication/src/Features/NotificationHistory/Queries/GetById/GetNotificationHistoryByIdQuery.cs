/*
 * Fetches one notification history record by its numeric id and returns it as a DTO via MediatR.
 * The handler calls the repository synchronously and wraps the mapped result in a completed task.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.NotificationHistory.Queries.GetById
{
    [ExcludeFromCodeCoverage]
    public class GetNotificationHistoryByIdQuery : IRequest<NotificationHistoryDto>
    {
        public GetNotificationHistoryByIdQuery(long id) => Id = id;

        public long Id { get; set; }
    }

    internal sealed class GetNotificationHistoryByIdQueryHandler : IRequestHandler<GetNotificationHistoryByIdQuery, NotificationHistoryDto>
    {
        private readonly INotificationHistoryRepository _notificationHistoryRepository;
        private readonly IMapper _mapper;

        public GetNotificationHistoryByIdQueryHandler(IMapper mapper,
                                                      INotificationHistoryRepository notificationHistoryRepository)
        {
            _mapper = mapper;
            _notificationHistoryRepository = notificationHistoryRepository;
        }

        /// <summary>
        /// Unlike the API-message-id lookup, whatever GetById returns goes straight to the mapper
        /// without a null check, so the result for a missing id depends on the AutoMapper
        /// configuration.
        /// </summary>
        public Task<NotificationHistoryDto> Handle(GetNotificationHistoryByIdQuery request,
                                                   CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<NotificationHistoryDto>(_notificationHistoryRepository.GetById(request.Id)));
    }
}
