using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

/// <summary>
/// Type holds a NotificationType as int; Timestamp is in Unix seconds.
/// </summary>
[ExcludeFromCodeCoverage]
public class NotificationHistoryDto
{
    public long Id { get; set; }

    public int Type { get; set; }

    public string TitleResource { get; set; }

    public string SubtitleResource { get; set; }

    public long Timestamp { get; set; }

    public string MessageJson { get; set; }

    public string AdditionalContentJson { get; set; }

    public string ApiMessageId { get; set; }

    public bool Confirmed { get; set; }
}
