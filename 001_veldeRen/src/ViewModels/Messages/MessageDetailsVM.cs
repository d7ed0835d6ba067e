/*
 * Shows one message and lets the user go back or delete it. Initialize takes the message from the
 * navigation parameters. The delete command opens a confirmation popup. Only when the user
 * confirms does the popup's action navigate back and remove the message through the messages
 * context.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Localization;
using veldeRen.Classes.Base;
using veldeRen.Contexts.Contracts;
using veldeRen.Customs;
using veldeRen.Helpers;
using veldeRen.Model.Messages;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Microsoft.Maui.Devices;
using Prism.Navigation;

namespace veldeRen.ViewModels.Messages;

public class MessageDetailsVM : VeldeRenBindableBase
{
    private readonly IETollNavigationService      _navigationService;
    private readonly IMessagesContext             _messagesContext;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator         _genericPopupCreator;
    private Message _message;

    public Message Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public ApplicationCommand DeleteCommand { get; }

    public ApplicationCommand GoBackCommand { get; }

    public MessageDetailsVM(            
        IETollNavigationService      navigationService,
        IMessagesContext             messagesContext,
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator         genericPopupCreator)
    {
        _navigationService   = navigationService;
        _messagesContext     = messagesContext;
        _popupNavigation     = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        DeleteCommand        = new ApplicationCommand(async () =>
        {
            await Delete();
        });
        
        // The delete path below goes back the same way.
        GoBackCommand = new ApplicationCommand(async () => { await _navigationService.GoBackAsync(); });
    }

    /// <summary>
    /// The parameter key is the property name "Message". If the key is absent, the current Message
    /// stays as it is instead of being cleared.
    /// </summary>
    public override void Initialize([NotNull] INavigationParameters parameters)
    {
        if (parameters.ContainsKey(nameof(Message)))
        {
            Message =  parameters.GetValue<Message>(nameof(Message));
        }
        base.Initialize(parameters);
    }

    private async Task Delete()
    {
        // Nothing is deleted unless the confirm delegate runs. After it come the localized yes and
        // no labels, the two localized message texts, and names ending in light and dark, with the
        // remaining slots passed as null.
        await _popupNavigation.PushAsync(_genericPopupCreator.Create(async () =>
        {
            // Navigates back first and passes MessageDeleted = true to the previous page, then
            // deletes by Message.Id. This needs Initialize to have set Message.
            await _navigationService.GoBackAsync(NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("MessageDeleted", true)));
            await _messagesContext.DeleteMessage(Message.Id);
        }, LocalizationResourceManager.Instance["YesDelete"].ToString(), LocalizationResourceManager.Instance["No"].ToString(), LocalizationResourceManager.Instance["DoYouWantToDeleteMessage"].ToString(), LocalizationResourceManager.Instance["DeleteMessageInfo"].ToString(), "do_you_want_to_delete_message_light", null, null, null, "do_you_want_to_delete_message_dark"));
    }
}
