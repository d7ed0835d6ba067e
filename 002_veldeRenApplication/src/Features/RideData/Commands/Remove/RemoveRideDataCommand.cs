/*
 * Removes ride data records by a list of ids via MediatR. It returns true when
 * RemoveDataByIdsAsync completes and false when it throws.
 */
using veldeRen.Application.Contracts.Persistence;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Commands.Remove
{
    [ExcludeFromCodeCoverage]
    public class RemoveRideDataCommand : IRequest<bool>
    {
        /// <summary>
        /// The list is kept by reference, so changes the caller makes to it before the handler runs
        /// are seen by the repository call.
        /// </summary>
        public RemoveRideDataCommand(IList<long> ids) => Ids = ids;

        public IList<long> Ids { get; }
    }

    internal sealed class RemoveRideDataCommandHandler : IRequestHandler<RemoveRideDataCommand, bool>
    {
        private readonly IRideDataRepository _rideDataRepository;

        public RemoveRideDataCommandHandler(IRideDataRepository rideDataRepository)
            => _rideDataRepository = rideDataRepository;

        public async Task<bool> Handle(RemoveRideDataCommand request, CancellationToken cancellationToken)

        {
            // Any exception becomes false; the error itself is neither logged nor rethrown here.
            try
            {
                await _rideDataRepository.RemoveDataByIdsAsync(request.Ids);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
