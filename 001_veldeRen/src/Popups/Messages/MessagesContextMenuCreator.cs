/*
 * Builds the messages context-menu popup with a fresh view model that is given the popup
 * navigation, the generic popup creator and the messages context passed in.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Contexts.Contracts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Messages;

[ExcludeFromCodeCoverage]
public class MessagesContextMenuCreator(
    IETollPopupNavigationService popupNavigation,
    IGenericPopupCreator genericPopupCreator,
    IMessagesContext messagesContext) : IPopupCreator<MessagesContextMenuPopup>
{
    /// <summary>
    /// Each call returns a new popup with its own view model.
    /// </summary>
    public MessagesContextMenuPopup Create() => new()
    {
        BindingContext = new MessagesContextMenuPopupVM(popupNavigation, genericPopupCreator, messagesContext)
    };
}
