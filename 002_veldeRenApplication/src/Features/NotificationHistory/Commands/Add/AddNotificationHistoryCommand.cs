/*
 * A command carrying a notification history entry to store; it is answered with a long id. The
 * JSON content and the API message id default to empty strings, and confirmation defaults to
 * false.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Add;

[ExcludeFromCodeCoverage]
public class AddNotificationHistoryCommand : IRequest<long>
{
    public AddNotificationHistoryCommand(NotificationType notificationType, string titleResource,
        string subtitleResource, string messageJson, string additionalContentJson = "", string apiMessageId = "", bool confirmed = false)
    {
        // The enum is kept as its underlying integer in Type.
        Type = (int)notificationType;
        TitleResource = titleResource;
        SubtitleResource = subtitleResource;
        MessageJson = messageJson;
        AdditionalContentJson = additionalContentJson;
        ApiMessageId = apiMessageId;
        Confirmed = confirmed;
    }

    public int Type { get; set; }
    public string TitleResource { get; set; }
    public string SubtitleResource { get; set; }
    public string MessageJson { get; set; }
    public string AdditionalContentJson { get; set; }
    public string ApiMessageId { get; set; }
    public bool Confirmed { get; set; }
}
