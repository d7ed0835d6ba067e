/*
 * Prunes old ride history entries via MediatR by calling the repository's DeleteObsolete with a
 * fixed argument of 3.
 */
using veldeRen.Application.Contracts.Persistence;
using System.Diagnostics.CodeAnalysis;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideHistory.Commands.DeleteObsolete
{
    [ExcludeFromCodeCoverage]
    public class DeleteObsoleteCommand : IRequest
    {
    }

    public class DeleteObsoleteCommandHandler : IRequestHandler<DeleteObsoleteCommand>
    {
        private readonly IRideHistoryRepository _rideHistoryRepository;

        public DeleteObsoleteCommandHandler(IRideHistoryRepository rideHistoryRepository)
            => _rideHistoryRepository = rideHistoryRepository;

        public Task Handle(DeleteObsoleteCommand request, CancellationToken cancellationToken)
        {
            // Handle is not async, so an exception from DeleteObsolete is thrown directly from
            // Handle rather than through a faulted task.
            _rideHistoryRepository.DeleteObsolete(3);
            return Task.CompletedTask;
        }
    }
}
