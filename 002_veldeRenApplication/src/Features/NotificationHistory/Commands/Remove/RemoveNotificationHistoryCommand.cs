/*
 * A command to remove notification history by a single id or by a list of ids. Each constructor
 * fills only its own property and leaves the other null.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Remove;

[ExcludeFromCodeCoverage]
public class RemoveNotificationHistoryCommand : IRequest
{
    public long? Id { get; }
    public IList<long> Ids { get; }

    public RemoveNotificationHistoryCommand(long id)
    {
        Id = id;
    }

    public RemoveNotificationHistoryCommand(IList<long> ids)
    {
        Ids = ids;
    }
}
