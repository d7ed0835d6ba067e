/*
 * Handles AddLogCommand by mapping it through AutoMapper to a Log entity and adding that entity to
 * the log repository. The handler returns no value.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Persistence;
using MediatR;

namespace veldeRen.Application.Features.Log.Commands.Add;

internal sealed class AddLogCommandHandler : IRequestHandler<AddLogCommand>
{
    private readonly IMapper _mapper;
    private readonly ILogRepository _logRepository;

    public AddLogCommandHandler(IMapper mapper, ILogRepository logRepository)
    {
        _mapper = mapper;
        _logRepository = logRepository;
    }

    public async Task Handle(AddLogCommand request, CancellationToken cancellationToken)
    {
        // Which fields reach the entity depends on the AutoMapper configuration registered for
        // these two types.
        var log = _mapper.Map<Domain.Entities.Log>(request);

        await _logRepository.AddAsync(log);
    }
}
