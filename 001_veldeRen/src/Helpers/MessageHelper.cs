/*
 * Turns a notification history record into a display Message. Title and subtitle are first
 * resolved as localization resource keys, falling back to the raw text. When either is still
 * empty, the record has message JSON and a language is selected, both are replaced by localized
 * texts taken from the deserialized notification. The Unix timestamp becomes a label that is
 * either "today" or a dd.MM.yyyy date, plus a readable relative date.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Localization;
using Components.MAUI.Settings;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Models;
using veldeRen.Domain.Models.Notifications;
using veldeRen.Extensions;
using veldeRen.Model.Messages;
using veldeRen.Resources.Localization;

namespace veldeRen.Helpers;

public class MessageHelper : Interfaces.IMessageHelper
{
    private readonly INotificationsHelper _notificationsHelper;
    private readonly ILanguageService _languageService;
    private readonly ISerializationProvider _serializationProvider;
    private readonly IReadableDateProvider _readableDateProvider;
    private readonly ILoggingService _loggingService;

    public MessageHelper(INotificationsHelper notificationsHelper, ILanguageService languageService, ISerializationProvider serializationProvider, IReadableDateProvider readableDateProvider, ILoggingService loggingService)
    {
        _notificationsHelper = notificationsHelper;
        _languageService = languageService;
        _serializationProvider = serializationProvider;
        _readableDateProvider = readableDateProvider;
        _loggingService = loggingService;
    }
    
    public Message Create([NotNull] NotificationHistoryDto notificationHistoryDto)
    {
        var title = TryGetResourceContentOrReturnText(notificationHistoryDto.TitleResource);
        var description = TryGetResourceContentOrReturnText(notificationHistoryDto.SubtitleResource);
        
        // Fallback runs only when JSON exists, a language code is set, and at least one of title
        // or description is empty. When it does run, both are overwritten, including one that had
        // already been resolved.
        if (!string.IsNullOrEmpty(notificationHistoryDto.MessageJson)
            && (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(description))
            && !string.IsNullOrEmpty(_languageService?.SelectedLanguage?.Code))
        {
            try
            {
                var notificationMessage =
                    _serializationProvider.Deserialize<NotificationMessage>(notificationHistoryDto
                        .MessageJson);
                title = _notificationsHelper.GetLocalizedText(notificationMessage.Headers,
                    _languageService.SelectedLanguage.Code);
                description = _notificationsHelper.GetLocalizedText(notificationMessage.Contents,
                    _languageService.SelectedLanguage.Code);
            }
            catch (Exception e)
            {
                _loggingService.LogErrorAsync(e, "Could not create message translations.");
            }
        }
        // Seconds since the Unix epoch are turned into a DateTime. For example, 86400 gives
        // 1970-01-02 00:00.
        var date = DateTimeOffset.FromUnixTimeSeconds(notificationHistoryDto.Timestamp)
            .DateTime;
        // The date label is the localized "today" word when the day matches the current date.
        // Otherwise it is formatted as dd.MM.yyyy with the app's configured culture.
        return new Message
        {
            Id = notificationHistoryDto.Id,
            Title = title,
            Description = description,
            Date = date.Date == DateTime.Now.Date
                ? Localization.Today
                : date.ToString("dd.MM.yyyy", Settings.Culture),
            DateComparedWithToday = _readableDateProvider.GetReadableDateComparedWithNow(date)
        };
    }
    
    /// <summary>
    /// Treats the input as a resource key. A null or empty input returns null, and a lookup that
    /// yields nothing returns the input itself as literal text.
    /// </summary>
    private string TryGetResourceContentOrReturnText(string resourceOrText)
    {
        if (string.IsNullOrEmpty(resourceOrText))
        {
            return null;
        }
        
        try
        {
            var resourceContent = LocalizationResourceManager.Instance[resourceOrText];
            return !string.IsNullOrEmpty(resourceContent?.ToString()) ? resourceContent.ToString() : resourceOrText;
        }
        catch (Exception e)
        {
            // Lookup errors are logged, and the original string is used as the text.
            _loggingService.LogErrorAsync(e, "Could not fetch message resource content.");
            return resourceOrText;
        }
    }
}
