/*
 * Returns the current number of stored ride data records through MediatR.
 */
using veldeRen.Application.Contracts.Persistence;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Queries.GetRideDataCount
{
    [ExcludeFromCodeCoverage]
    public class GetRideDataCountQuery : IRequest<int>
    {
    }

    internal sealed class GetRideDataCountQueryHandler : IRequestHandler<GetRideDataCountQuery, int>
    {
        private readonly IRideDataRepository _rideDataRepository;

        public GetRideDataCountQueryHandler(IRideDataRepository rideDataRepository)
            => _rideDataRepository = rideDataRepository;

        /// <summary>
        /// Count is a repository property read synchronously. Its value is wrapped in a completed
        /// task, so the query does no asynchronous work and ignores the token.
        /// </summary>
        public Task<int> Handle(GetRideDataCountQuery request, CancellationToken cancellationToken) => Task.FromResult(_rideDataRepository.Count);
    }
}
