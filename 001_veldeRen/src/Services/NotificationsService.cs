/*
 * Turns backend status messages into popups, local notifications and notification-history entries.
 * HandleStatusMessagesAsync reads message ids from the stored status, fetches the messages through
 * a supplied delegate, skips duplicates, shows each one, then confirms it with the backend and in
 * history. It keeps the confirm delegate in a field for SaveAndConfirmMessageAsync, the popup
 * callback, so it has to run before that callback. Two static id lists shared by every instance
 * suppress repeats, and tapped local notifications open the same popup.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Features.NotificationHistory.Commands.Add;
using veldeRen.Application.Features.NotificationHistory.Commands.Confirm;
using veldeRen.Application.Features.NotificationHistory.Queries.GetAllSorted;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Models.Notifications;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Messages;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;
using MediatR;

namespace veldeRen.Services;

public class NotificationsService : INotificationsService
{
    private readonly IMediator _mediator;
    private readonly IBackgroundStatusProvider _backgroundStatusProvider;
    private readonly INotificationPopupCreator _notificationPopupCreator;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly ILocalNotificationsService _localNotificationsService;
    private readonly ISerializationProvider _serializationProvider;
    private readonly ISettings _settings;
    private readonly INotificationsHelper _notificationsHelper;
    /// <summary>
    /// Ids of messages shown in this process and not yet saved. SaveAndConfirmMessageAsync removes
    /// an id once its message is saved.
    /// </summary>
    private static readonly List<string> MessageIds = new();
    /// <summary>
    /// Ids of tapped local notifications. Nothing shown here removes them, so each tapped id opens
    /// a popup at most once per process.
    /// </summary>
    private static readonly List<string> NotificationIds = new();
    /// <summary>
    /// Unset until HandleStatusMessagesAsync assigns it. If SaveAndConfirmMessageAsync runs before
    /// then, invoking it throws inside that method's try, and the message is saved as unconfirmed.
    /// </summary>
    private Func<string, CancellationToken, Task> _confirmMessageAsync = default!;

    public NotificationsService(
        IMediator mediator,
        IBackgroundStatusProvider backgroundStatusProvider,
        INotificationPopupCreator notificationPopupCreator,
        IETollPopupNavigationService popupNavigation,
        ILocalNotificationsService localNotificationsService,
        ISerializationProvider serializationProvider,
        ISettings settings,
        INotificationsHelper notificationsHelper
    )
    {
        _mediator = mediator;
        _backgroundStatusProvider = backgroundStatusProvider;
        _notificationPopupCreator = notificationPopupCreator;
        _popupNavigation = popupNavigation;
        _localNotificationsService = localNotificationsService;
        _serializationProvider = serializationProvider;
        _settings = settings;
        _notificationsHelper = notificationsHelper;

        // Taps on local notifications are routed to HandleNotificationTapped for the lifetime of
        // this instance.
        _localNotificationsService.SubscribeOnNotificationTapped(HandleNotificationTapped);
    }

    public async Task HandleStatusMessagesAsync([NotNull] Func<IList<string>, CancellationToken, Task<IList<ApplicationMessage>>> getMessagesAsync, Func<string, CancellationToken, Task> confirmMessageAsync)
    {
        _confirmMessageAsync = confirmMessageAsync;
        var status = _serializationProvider.Deserialize<StatusResult>(_settings.Status);
        // Returns early when the stored status is missing or has a null or empty id list.
        if (status?.MessageIds is not {Count: > 0}) return;

        var messages = await getMessagesAsync(status.MessageIds, CancellationToken.None);

        if (messages is not {Count: > 0}) return;

        var notificationHistory = await _mediator.Send(new GetAllNotificationHistorySortedQuery());
        // Messages still unconfirmed in history are skipped, so a message awaiting confirmation is
        // not shown a second time.
        var notConfirmedNotificationIds = notificationHistory.Where(x => !x.Confirmed).Select(x => x.ApiMessageId).ToList();
        var messagesToBeRemoved = new List<ApplicationMessage>();
        foreach (var message in messages)
        {
            if (MessageAlreadyShown(message) || notConfirmedNotificationIds.Contains(message.MessageId))
            {
                continue;
            }

            // The id is recorded before showing, so the same id later in this batch or in a later
            // call is skipped.
            MessageIds.Add(message.MessageId);

            // The send timestamp is read as Unix milliseconds, so 1500 becomes one and a half
            // seconds after the epoch.
            var application = new ApplicationMessageDto
            {
                MessageId = message.MessageId,
                Contents = message.Contents,
                Headers = message.Headers,
                SendDateTimestamp = DateTimeOffset.FromUnixTimeMilliseconds(message.SendDateTimestamp),
                Type = MapType(message.Type),
                Icon = message.Icon
            };

            // Every message that passes the filters is queued for confirmation, whether it goes to
            // a popup or to a local notification.
            messagesToBeRemoved.Add(message);
            if (_backgroundStatusProvider.IsRunningInBackground)
            {
                // The local notification is started without awaiting it, so the loop does not wait
                // for it or see its failures.
                _ = _localNotificationsService.CreateAsync(application);
            }
            else
            {
                // Each popup replaces the one before it. SaveAndConfirmMessageAsync is passed as
                // the popup's callback.
                await _popupNavigation.PushAsync(_notificationPopupCreator.Create(application, SaveAndConfirmMessageAsync), removePreviousPopup: true);
            }
        }

        // Each message is confirmed with the backend and then marked confirmed in history. The
        // empty catch makes a failure skip only that message.
        foreach(var confirmedMessage in messagesToBeRemoved)
        {
            try
            {
                await _confirmMessageAsync(confirmedMessage.MessageId, CancellationToken.None);
                await _mediator.Send(new ConfirmNotificationHistoryCommand(confirmedMessage.MessageId));
            }
            catch { }
        }
    }

    [SuppressMessage("Major Code Smell", "S2934:Properties should be fully encapsulated", Justification = "<Pending>")]
    public async Task SaveAndConfirmMessageAsync([NotNull] ApplicationMessageDto message)
    {
        // Records whether the backend confirm succeeded. The history entry is saved either way,
        // carrying this flag.
        var confirmed = false;

        try
        {
            await _confirmMessageAsync(message.MessageId, CancellationToken.None);
            confirmed = true;
        }
        catch { }

        var m = _serializationProvider.Serialize(message);
        await _mediator.Send(new AddNotificationHistoryCommand(message.Type, string.Empty, string.Empty, m, string.Empty, message.MessageId ?? string.Empty, confirmed));

        // Once the id is removed, later status checks rely on history: if the confirm failed, the
        // unconfirmed entry still keeps the message from showing again.
        MessageIds.Remove(message.MessageId);
    }

    public async Task SaveMessageAsync(string localizedTitleKey, string localizedDescriptionKey, NotificationType notificationType, bool confirmed = false)
    {
        // Locally raised messages are stored with an empty API message id and localized text built
        // from the two resource keys.
        await _mediator.Send(new AddNotificationHistoryCommand(notificationType, string.Empty, string.Empty,
            _notificationsHelper.CreateLocalizedNotification(Localization.ResourceManager, localizedTitleKey, localizedDescriptionKey), string.Empty, string.Empty, confirmed));
    }

    private async Task HandleNotificationTapped(ApplicationMessageDto applicationMessageDto)
    {
        // Null payloads and ids already tapped once are ignored.
        if (applicationMessageDto is not null && !NotificationTappedAlreadyHandled(applicationMessageDto))
        {
            NotificationIds.Add(applicationMessageDto.MessageId);
            await _popupNavigation.PushAsync(_notificationPopupCreator.Create(applicationMessageDto, SaveAndConfirmMessageAsync), removePreviousPopup: true);
        }
    }

    private static NotificationType MapType(string type)
    {
        // The match is case-sensitive, and anything unmatched becomes Information. For example,
        // "warning" or null maps to Information.
        return type switch
        {
            "Information" => NotificationType.Information,
            "Warning" => NotificationType.Warning,
            "Critical" => NotificationType.Critical,
            _ => NotificationType.Information,
        };
    }
    
    private static bool MessageAlreadyShown(ApplicationMessage message)
    {
        return MessageIds.Contains(message.MessageId);
    }
    
    private static bool NotificationTappedAlreadyHandled(ApplicationMessageDto message)
    {
        return NotificationIds.Contains(message.MessageId);
    }
}
