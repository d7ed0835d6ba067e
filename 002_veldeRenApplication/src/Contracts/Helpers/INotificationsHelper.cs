/*
 * Declares notification helpers: icon names by string or by NotificationType, and localized text
 * by language code. It also builds a localized notification from header and message resource keys.
 */
using System.Resources;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Notifications;

namespace veldeRen.Application.Contracts.Helpers;

public interface INotificationsHelper
{
    string GetIconName(string iconName);

    string GetIconName(NotificationType type);

    string GetLocalizedText(string localizedTexts, string languageCode);

    string GetLocalizedText(LocalizedContentBase localizedContentBase, string languageCode);

    /// <summary>
    /// messageParameters is a params array, so format arguments are passed inline after the two
    /// resource names.
    /// </summary>
    string CreateLocalizedNotification(ResourceManager resourceManager, string headerResource, string messageResource,
        params object[] messageParameters);
}
