/*
 * Answers whether any ride data event is still pending for a given target system. The handler asks
 * the repository's IsAnyEventPending and wraps the boolean in a completed task.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Enums;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Queries.IsAnyRideDataEventPending
{
    [ExcludeFromCodeCoverage]
    public class IsAnyRideDataEventPendingQuery : IRequest<bool>
    {
        public IsAnyRideDataEventPendingQuery(TargetSystemType targetSystemType) => TargetSystemType = targetSystemType;

        public TargetSystemType TargetSystemType { get; set; }
    }

    internal sealed class IsAnyRideDataEventPendingQueryHandler : IRequestHandler<IsAnyRideDataEventPendingQuery, bool>
    {
        private readonly IRideDataRepository _rideDataRepository;

        public IsAnyRideDataEventPendingQueryHandler(IRideDataRepository rideDataRepository)
            => _rideDataRepository = rideDataRepository;

        /// <summary>
        /// The check runs synchronously on the calling thread, and the cancellation token is not
        /// used.
        /// </summary>
        public Task<bool> Handle(IsAnyRideDataEventPendingQuery request, CancellationToken cancellationToken)
            => Task.FromResult(_rideDataRepository.IsAnyEventPending(request.TargetSystemType));
    }
}
