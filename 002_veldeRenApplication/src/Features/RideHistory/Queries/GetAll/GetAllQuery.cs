/*
 * Returns every ride history entry as DTOs via MediatR, in the order GetAllSortedByTimestamp
 * yields them.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideHistory.Queries.GetAll
{
    [ExcludeFromCodeCoverage]
    public class GetAllQuery : IRequest<List<RideHistoryDto>>
    {
    }

    public class GetAllQueryHandler : IRequestHandler<GetAllQuery, List<RideHistoryDto>>
    {
        private readonly IRideHistoryRepository _rideHistoryRepository;
        private readonly IMapper _mapper;

        public GetAllQueryHandler(IMapper mapper, IRideHistoryRepository rideHistoryRepository)
        {
            _mapper = mapper;
            _rideHistoryRepository = rideHistoryRepository;
        }

        /// <summary>
        /// The repository read and the mapping both run synchronously. The list is then wrapped in
        /// a completed task, and the cancellation token is ignored.
        /// </summary>
        public Task<List<RideHistoryDto>> Handle(GetAllQuery request, CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<List<RideHistoryDto>>(_rideHistoryRepository.GetAllSortedByTimestamp()));
    }
}
