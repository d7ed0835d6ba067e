/*
 * Deletes every ride data record through MediatR and reports the outcome as a boolean. The handler
 * awaits DeleteAllAsync and turns any exception into false. Callers therefore see failure only as
 * the return value, without the exception details.
 */
using veldeRen.Application.Contracts.Persistence;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Commands.Clear
{
    [ExcludeFromCodeCoverage]
    public class ClearRideDataCommand : IRequest<bool>
    {
    }

    public class ClearRideDataCommandHandler : IRequestHandler<ClearRideDataCommand, bool>
    {
        private readonly IRideDataRepository _rideDataRepository;

        public ClearRideDataCommandHandler(IRideDataRepository rideDataRepository)
            => _rideDataRepository = rideDataRepository;

        public async Task<bool> Handle(ClearRideDataCommand request, CancellationToken cancellationToken)

        {
            // The cancellation token is not passed to the repository, so the delete cannot be
            // cancelled from here.
            try
            {
                await _rideDataRepository.DeleteAllAsync();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
