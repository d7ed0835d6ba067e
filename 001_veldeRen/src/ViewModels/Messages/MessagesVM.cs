/*
 * Backs the message list screen: messages are loaded through IMessagesContext when the page
 * initializes, a tap opens the details page with the tapped message passed as a parameter, and a
 * context-menu popup can be shown. While the page is shown, its custom back-button action goes
 * back in the navigation stack, the same as GoBackCommand.
 */
using veldeRen.Classes.Base;
using veldeRen.Contexts.Contracts;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Helpers;
using veldeRen.Model.Messages;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Messages;
using veldeRen.Services.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Messages;

public class MessagesVM : VeldeRenBindableBase
{
    private readonly IETollNavigationService _navigationService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IPageBehaviorService _pageBehaviorService;
    private readonly IPopupCreator<MessagesContextMenuPopup> _messagesContextMenuPopupCreator;

    public ApplicationCommand GoBackCommand { get; set; }
    public ApplicationCommand ShowContextMenuCommand { get; set; }
    public ApplicationCommand<Message> MessageTappedCommand { get; set; }
    public IMessagesContext MessagesContext { get; }

    public MessagesVM(IMessagesContext messagesContext, IETollNavigationService navigationService, IETollPopupNavigationService popupNavigation,
        IPopupCreator<MessagesContextMenuPopup> messagesContextMenuPopupCreator, IPageBehaviorService pageBehaviorService)
    {
        MessagesContext = messagesContext;
        _navigationService = navigationService;
        _popupNavigation = popupNavigation;
        _messagesContextMenuPopupCreator = messagesContextMenuPopupCreator;
        _pageBehaviorService = pageBehaviorService;

        GoBackCommand = new(async () => await navigationService.GoBackAsync());
        ShowContextMenuCommand = new(async () => await ShowContextMenu());
        MessageTappedCommand = new(async message => await MessageTapped(message));
    }

    public async override Task InitializeAsync(INavigationParameters parameters)
    {
        // Awaited so the base initialization runs only after the messages have loaded.
        await MessagesContext.LoadMessages();

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        // The custom back-button action stays registered until OnNavigatedFrom removes it.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() =>_navigationService.GoBackAsync());
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();

        base.OnNavigatedFrom(parameters);
    }

    private async Task ShowContextMenu()
    {
        // A new popup instance is created from the creator each time the menu is shown.
        await _popupNavigation.PushAsync(_messagesContextMenuPopupCreator.Create());
    }

    private async Task MessageTapped(Message message)
    {
        // The tapped message is passed under the key "Message" in the parameters built for the
        // details page.
        await _navigationService.NavigateAsync(
            "MessageDetails",
            NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs("Message", message)),
            false, false, false, false, null, false);
    }
}
