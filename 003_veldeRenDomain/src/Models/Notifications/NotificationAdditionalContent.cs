using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Notifications;

/// <summary>
/// The account a notification is about (JSON in NotificationHistory.AdditionalContentJson).
/// </summary>
[ExcludeFromCodeCoverage]
public class NotificationAdditionalContent
{
    public string AccountId { get; set; }

    public string AccountName { get; set; }

    public string Amount { get; set; }
}
