/*
 * A message sent to the application, with localized contents and headers, a send time as a Unix
 * timestamp, and a type and icon.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Notifications;

namespace veldeRen.Domain.Models.Backend.Messages;

[ExcludeFromCodeCoverage]
public class ApplicationMessage
{
    public string MessageId { get; set; }

    /// <summary>
    /// Contents and Headers both use the LocalizedContentBase type from the notification models.
    /// </summary>
    public LocalizedContentBase Contents { get; set; }

    public LocalizedContentBase Headers { get; set; }

    /// <summary>
    /// Unix timestamp
    /// </summary>
    public long SendDateTimestamp { get; set; }

    public string Type { get; set; }

    public string Icon { get; set; }
}
