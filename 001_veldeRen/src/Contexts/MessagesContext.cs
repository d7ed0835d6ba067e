/*
 * Holds the loaded notification-history messages as a newest-first list and as a bindable
 * collection grouped by date. Reads and deletes go through MediatR queries and commands.
 * LoadMessages replaces both views. The delete methods update the store first, then the local
 * views, then show a snackbar with the count and raise a change for AnyMessageExists.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes;
using veldeRen.Contexts.Contracts;
using veldeRen.Helpers.Interfaces;
using Prism.Mvvm;
using veldeRen.Model.Messages;
using MediatR;
using veldeRen.Application.Features.NotificationHistory.Commands.Remove;
using veldeRen.Application.Features.NotificationHistory.Queries.GetAllSorted;
using veldeRen.Application.Models;
using veldeRen.Resources.Localization;
using Components.MAUI.Services.Interfaces;
using Components.MAUI.Settings;
using Components.MAUI.Interfaces;

namespace veldeRen.Contexts;

public class MessagesContext : BindableBase, IMessagesContext
{
    private IMediator _mediator;
    private IMessageHelper _messageHelper;
    private ISnackbarService _snackbarService;

    /// <summary>
    /// Replaced with a new list on each load; AllMessages returns this same list instance, so later
    /// deletions are visible through it.
    /// </summary>
    private IList<Message> _allMessages;

    [ExcludeFromCodeCoverage]
    public MessagesContext(IMediator mediator, IMessageHelper messageHelper, ISnackbarService snackbarService)
    {
        _mediator = mediator;
        _messageHelper = messageHelper;
        _snackbarService = snackbarService;

        _allMessages = [];

        MessageGroups = [];
    }

    public IList<Message> AllMessages => _allMessages;
    /// <summary>
    /// Computed from the list, so every method that changes it raises the property change
    /// explicitly.
    /// </summary>
    public bool AnyMessageExists => _allMessages.Count > 0;
    public ObservableCollectionFast<MessageGroup> MessageGroups { get; }

    public async Task LoadMessages()
    {
        // The fetch completes before MessageGroups is cleared, so the collection is emptied and
        // refilled in consecutive steps rather than left empty while waiting.
        _allMessages = await FetchNotifications();

        var messageGroups = GroupNotifications(_allMessages);

        MessageGroups.Clear();
        MessageGroups.AddRange(messageGroups);

        RaisePropertyChanged(nameof(AnyMessageExists));
    }

    public async Task DeleteMessage(long messageId)
    {
        // The store removal runs before the local lookup. If the id is not in the loaded list, the
        // command is still sent but no snackbar is shown.
        await _mediator.Send(new RemoveNotificationHistoryCommand(messageId));

        var messageToRemove = _allMessages.FirstOrDefault(x => x.Id == messageId);

        if (messageToRemove is null)
        {
            return;
        }

        _allMessages.Remove(messageToRemove);

        var messageGroupContainingMessageToRemove = MessageGroups.FirstOrDefault(x => x.Any(message => message.Id == messageToRemove.Id));

        if (messageGroupContainingMessageToRemove is not null)
        {
            // Removing the only message of a group drops the whole group, so no empty date section
            // remains.
            if (messageGroupContainingMessageToRemove.Count == 1)
            {
                MessageGroups.Remove(messageGroupContainingMessageToRemove);
            }
            else
            {
                messageGroupContainingMessageToRemove.Remove(messageToRemove);
            }
        }

        ShowMessagesDeletedSnackbar(1);
        RaisePropertyChanged(nameof(AnyMessageExists));
    }

    public async Task DeleteAllMessages()
    {
        // The count comes from a fresh store query, not from the loaded list, so the snackbar
        // reports what was actually removed from the store.
        var allNotifications = await _mediator.Send(new GetAllNotificationHistorySortedQuery());

        await _mediator.Send(new RemoveNotificationHistoryCommand(allNotifications.Select(x => x.Id).ToList()));

        _allMessages.Clear();
        MessageGroups.Clear();

        ShowMessagesDeletedSnackbar(allNotifications.Count);
        RaisePropertyChanged(nameof(AnyMessageExists));
    }



    private async Task<IList<Message>> FetchNotifications()
    {
        var notifications = await _mediator.Send(new GetAllNotificationHistorySortedQuery());

        return notifications
                .OrderByDescending(m => m.Timestamp)
                .Select(_messageHelper.Create)
                .ToList();
    }

    private void ShowMessagesDeletedSnackbar(int count)
    {
        // The count maps to a message form: 1 gives the single message text, and 2 to 4 give the
        // less-than-5 format. Any other value, including 0 or 5, uses the more-than-5 format.
        string message = count switch
        {
            1 => Localization.RemovedSingleMessage,
            _ when count > 1 && count < 5 => string.Format(Settings.Culture, Localization.RemovedLessThan5Messages, count),
            _ => string.Format(Settings.Culture, Localization.RemovedMoreThan5Messages, count)
        };

        _snackbarService.ShowSnackbar(message, snackbarType: SnackbarType.Info);
    }

    private static List<MessageGroup> GroupNotifications(IList<Message> notifications)
    {
        // GroupBy keeps groups in order of each key's first appearance. Because the input is
        // sorted newest-first, the newest date comes first and messages inside each group stay
        // newest-first.
        return notifications
                .GroupBy(x => x.Date)
                .Select(group => new MessageGroup(group.Key, group))
                .ToList();
    }
}
