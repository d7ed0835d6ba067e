/*
 * Turns one application message into a notification popup. It looks up the localized title and
 * description and an icon name through the notifications helper, then binds them, the message and
 * the accept delegate into a new view model.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Models.Notifications;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Notification;

[ExcludeFromCodeCoverage]
public class NotificationPopupCreator(
    IETollPopupNavigationService popupNavigation,
    INotificationsHelper notificationsHelper,
    ILanguageService languageService) : INotificationPopupCreator
{
    /// <summary>
    /// Texts are localized in the selected language; the message's own icon wins over the icon of
    /// its type.
    /// </summary>
    public NotificationPopup Create(ApplicationMessageDto applicationMessage, Func<ApplicationMessageDto, Task> acceptMessageDelegate)
    {
        // A null selected language passes a null code on to the helper.
        var languageCode = languageService.SelectedLanguage?.Code;
        // Missing headers or contents leave the title or description null instead of calling the
        // helper.
        var title = applicationMessage.Headers is null ? null : notificationsHelper.GetLocalizedText(applicationMessage.Headers, languageCode);
        var description = applicationMessage.Contents is null ? null : notificationsHelper.GetLocalizedText(applicationMessage.Contents, languageCode);
        // A null or empty message icon falls back to the icon looked up for the message type.
        var icon = !string.IsNullOrEmpty(applicationMessage.Icon)
            ? notificationsHelper.GetIconName(applicationMessage.Icon)
            : notificationsHelper.GetIconName(applicationMessage.Type);

        return new NotificationPopup
        {
            BindingContext = new NotificationPopupVM(popupNavigation, applicationMessage, acceptMessageDelegate, title, description, icon)
        };
    }
}
