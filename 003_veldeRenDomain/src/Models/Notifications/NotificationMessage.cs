using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Notifications;

/// <summary>
/// A notification as stored in the history (JSON in NotificationHistory.MessageJson).
/// </summary>
[ExcludeFromCodeCoverage]
public class NotificationMessage
{
    public string MessageId { get; set; }

    public Headers Headers { get; set; }

    public Contents Contents { get; set; }

    /// <summary>
    /// Unix timestamp
    /// </summary>
    public long DateTimestamp { get; set; }

    public string Type { get; set; }

    public bool AlreadyAdded { get; set; }
}
