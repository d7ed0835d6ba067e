/*
 * Passes the command's count straight to the log repository's delete-oldest call. Nothing here
 * checks for zero or negative counts.
 */
using veldeRen.Application.Contracts.Persistence;
using MediatR;

namespace veldeRen.Application.Features.Log.Commands.RemoveOldest;

internal sealed class RemoveOldestCommandHandler : IRequestHandler<RemoveOldestCommand>
{
    private readonly ILogRepository _logRepository;

    public RemoveOldestCommandHandler(ILogRepository logRepository)
    {
        _logRepository = logRepository;
    }

    public async Task Handle(RemoveOldestCommand request, CancellationToken cancellationToken)
    {
        await _logRepository.DeleteOldestAsync(request.Count);
    }
}
