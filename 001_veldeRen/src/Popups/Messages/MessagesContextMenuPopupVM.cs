using Components.MAUI.Localization;
using veldeRen.Contexts.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Messages;

/// <summary>
/// Context menu of the messages list; deleting all messages asks for confirmation first.
/// </summary>
public class MessagesContextMenuPopupVM : PopupBaseVM
{
    public ApplicationCommand DeleteAllMessagesCommand { get; }

    public MessagesContextMenuPopupVM(
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IMessagesContext messagesContext)
        : base(popupNavigation)
    {
        DeleteAllMessagesCommand = new ApplicationCommand(async () =>
        {
            // The menu closes first; the confirmation dialog opens in its place.
            CloseCommand.Execute();
            await popupNavigation.PushAsync(genericPopupCreator.Create(
                async () => await messagesContext.DeleteAllMessages(),
                LocalizationResourceManager.Instance["YesDelete"].ToString(),
                LocalizationResourceManager.Instance["No"].ToString(),
                LocalizationResourceManager.Instance["DoYouWantToDeleteAllMessages"].ToString(),
                LocalizationResourceManager.Instance["DeleteAllMessagesInfo"].ToString()));
        });
    }
}
