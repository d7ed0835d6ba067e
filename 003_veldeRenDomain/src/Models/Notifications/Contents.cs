using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Notifications;

/// <summary>
/// The localized bodies of a notification.
/// </summary>
[ExcludeFromCodeCoverage]
public class Contents : LocalizedContentBase
{
}
