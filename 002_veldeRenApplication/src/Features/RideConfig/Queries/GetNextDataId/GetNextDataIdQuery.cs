/*
 * Hands out the next sequential data id for either the sent or the unsent stream and saves it as
 * the new last-known id. The handler reads the stored last id and then takes one of three paths.
 * It creates a ride config row starting at 1 when none exists, or restarts at 1 when the stored
 * value is 0 or long.MaxValue. Otherwise it increments the id by one and stores it.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Entities;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideConfig.Queries.GetNextDataId
{
    [ExcludeFromCodeCoverage]
    public class GetNextDataIdQuery : IRequest<long>
    {
        public GetNextDataIdQuery(bool isSent) => IsSent = isSent;

        public bool IsSent { get; set; }
    }

    internal sealed class GetNextDataIdQueryHandler : IRequestHandler<GetNextDataIdQuery, long>
    {
        private readonly IRideConfigRepository _rideConfigRepository;
        private const long FirstDataId = 1L;

        public GetNextDataIdQueryHandler(IRideConfigRepository rideConfigRepository)
            => _rideConfigRepository = rideConfigRepository;

        public async Task<long> Handle(GetNextDataIdQuery request, CancellationToken cancellationToken)
        {
            var lastKnownId = _rideConfigRepository.GetLastKnownId(request.IsSent);

            // No row exists yet for this flag, so one is seeded with 1 and that value is returned.
            if (lastKnownId is null)
            {
                await _rideConfigRepository.AddAsync(new Domain.Entities.RideConfig(FirstDataId, request.IsSent));
                return FirstDataId;
            }

            // Restarting at long.MaxValue keeps the increment below from overflowing; a stored 0
            // also restarts the sequence at 1.
            if (lastKnownId is 0 or long.MaxValue)
            {
                await _rideConfigRepository.UpdateAsync(FirstDataId, request.IsSent);
                return FirstDataId;
            }

            // For example, a stored 41 becomes 42, which is saved for this flag and returned.
            lastKnownId += FirstDataId;
            await _rideConfigRepository.UpdateAsync(lastKnownId.Value, request.IsSent);

            return lastKnownId.Value;
        }
    }
}
