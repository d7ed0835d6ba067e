/*
 * A query for the next chunk of logs as DTOs, with a chunk size that defaults to 100.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Models;
using MediatR;

namespace veldeRen.Application.Features.Log.Queries.GetLogNextChunk;

[ExcludeFromCodeCoverage]
public class GetLogNextChunkQuery : IRequest<List<LogDto>>
{
    public int ChunkSize { get; }

    public GetLogNextChunkQuery(int chunkSize = 100)
    {
        ChunkSize = chunkSize;
    }
}
