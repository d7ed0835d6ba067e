/*
 * Looks up one ride history entry by id and returns it as a DTO via MediatR.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using AutoMapper;
using MediatR;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideHistory.Queries.GetById
{
    [ExcludeFromCodeCoverage]
    public class GetByIdQuery : IRequest<RideHistoryDto>
    {
        public GetByIdQuery(long id)
            => Id = id;

        public long Id { get; }
    }

    public class GetByIdQueryHandler : IRequestHandler<GetByIdQuery, RideHistoryDto>
    {
        private readonly IRideHistoryRepository _rideHistoryRepository;
        private readonly IMapper _mapper;

        public GetByIdQueryHandler(IMapper mapper, IRideHistoryRepository rideHistoryRepository)
        {
            _mapper = mapper;
            _rideHistoryRepository = rideHistoryRepository;
        }

        /// <summary>
        /// [NotNull] is an annotation for analyzers only, with no runtime check. Whatever GetById
        /// returns, found or not, is passed to the mapper as is.
        /// </summary>
        public Task<RideHistoryDto> Handle([NotNull] GetByIdQuery request, CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<RideHistoryDto>(_rideHistoryRepository.GetById(request.Id)));
    }
}
