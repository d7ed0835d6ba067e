/*
 * Answers GetLogNextChunkQuery by reading the next chunk from the log repository and mapping it to
 * a list of LogDto.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using MediatR;

namespace veldeRen.Application.Features.Log.Queries.GetLogNextChunk;

internal sealed class GetLogNextChunkQueryHandler : IRequestHandler<GetLogNextChunkQuery, List<LogDto>>
{
    private readonly IMapper _mapper;
    private readonly ILogRepository _logRepository;

    public GetLogNextChunkQueryHandler(IMapper mapper, ILogRepository logRepository)
    {
        _mapper = mapper;
        _logRepository = logRepository;
    }

    public Task<List<LogDto>> Handle(GetLogNextChunkQuery request, CancellationToken cancellationToken)
    {
        var logs = _logRepository.GetNextChunk(request.ChunkSize);

        // The repository read is synchronous, so the mapped list is wrapped in a completed task
        // instead of being awaited.
        return Task.FromResult(_mapper.Map<List<LogDto>>(logs));
    }
}
