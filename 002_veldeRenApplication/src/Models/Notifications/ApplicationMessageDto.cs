using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Notifications;

namespace veldeRen.Application.Models.Notifications;

/// <summary>
/// A message from the backend as the app shows it.
/// </summary>
[ExcludeFromCodeCoverage]
public class ApplicationMessageDto
{
    public string MessageId { get; set; }

    public LocalizedContentBase Contents { get; set; }

    public LocalizedContentBase Headers { get; set; }

    public DateTimeOffset SendDateTimestamp { get; set; }

    public NotificationType Type { get; set; }

    public string Icon { get; set; }
}
