/*
 * Returns the ride history entries within a timestamp range as DTOs via MediatR. The handler
 * passes both bounds to the repository's GetForPeriod, maps the returned list with AutoMapper and
 * wraps it in a completed task.
 */
using veldeRen.Application.Contracts.Persistence;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Collections.Generic;
using veldeRen.Application.Models;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideHistory.Queries.GetForPeriod
{
    [ExcludeFromCodeCoverage]
    public class GetForPeriodQuery : IRequest<List<RideHistoryDto>>
    {
        /// <summary>
        /// The bounds are not compared here, so a From later than To reaches the repository
        /// unchanged. Whether the bounds are inclusive is up to GetForPeriod.
        /// </summary>
        public GetForPeriodQuery(long timestampFrom, long timestampTo)
        {
            TimestampFrom = timestampFrom;
            TimestampTo = timestampTo;
        }

        public long TimestampFrom { get; }
        public long TimestampTo { get; }
    }

    public class GetForPeriodQueryHandler : IRequestHandler<GetForPeriodQuery, List<RideHistoryDto>>
    {
        private readonly IRideHistoryRepository _rideHistoryRepository;
        private readonly IMapper _mapper;

        public GetForPeriodQueryHandler(IMapper mapper, IRideHistoryRepository rideHistoryRepository)
        {
            _mapper = mapper;
            _rideHistoryRepository = rideHistoryRepository;
        }

        /// <summary>
        /// [NotNull] only informs analyzers; a null request would fail when its timestamps are
        /// read.
        /// </summary>
        public Task<List<RideHistoryDto>> Handle([NotNull] GetForPeriodQuery request,
                                                 CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<List<RideHistoryDto>>(_rideHistoryRepository
                                                                .GetForPeriod(request.TimestampFrom, request.TimestampTo)));
    }
}
