/*
 * A command asking for a given count of the oldest log entries to be deleted.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;

namespace veldeRen.Application.Features.Log.Commands.RemoveOldest;

[ExcludeFromCodeCoverage]
public class RemoveOldestCommand : IRequest
{
    public int Count { get; }

    public RemoveOldestCommand(int count)
    {
        Count = count;
    }
}
