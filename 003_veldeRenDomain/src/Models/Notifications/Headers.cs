using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Notifications;

/// <summary>
/// The localized titles of a notification.
/// </summary>
[ExcludeFromCodeCoverage]
public class Headers : LocalizedContentBase
{
}
