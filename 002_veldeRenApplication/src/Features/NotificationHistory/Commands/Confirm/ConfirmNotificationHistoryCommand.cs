/*
 * A command carrying the API message id that is passed to the repository's confirm operation.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Confirm;

[ExcludeFromCodeCoverage]
public class ConfirmNotificationHistoryCommand : IRequest
{
    public string ApiMessageId { get; set; }

    public ConfirmNotificationHistoryCommand(string apiMessageId)
    {
        ApiMessageId = apiMessageId;
    }
}
